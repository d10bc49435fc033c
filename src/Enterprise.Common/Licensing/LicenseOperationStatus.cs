/*
 * Overall outcome of a license operation; Success is the default value.
 */
namespace Enterprise.Common.Licensing
{
    public enum LicenseOperationStatus
    {
        Success,
        Error,
        ConnectionTimeout,
    }
}
