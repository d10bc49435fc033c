/*
 * Detailed reason code for a license operation outcome; no member stands for success.
 */
namespace Enterprise.Common.Licensing
{
    public enum LicenseOperationStatusCode
    {
        ConnectionTimeout,
        DatabasesCorrupted,
        KeyRejected,
        ActivationCodeRejected,
        NoActivationTicket,
        NoLicense,
    }
}
