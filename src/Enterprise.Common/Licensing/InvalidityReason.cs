/*
 * Licensing validity state; None, the default, is distinct from LicenseIsValid.
 */
namespace Enterprise.Common.Licensing
{
    public enum InvalidityReason
    {
        None,
        LicenseIsValid,
        LicenseExpired,
        BasesCorrupted,
    }
}
