/*
 * Licensing operations: read the status, install the active or reserve key, activate by code,
 * refresh the ticket, revoke keys and check whether a licence applies to an object. Most of these
 * operations report their outcome as a LicenseOperationResult.
 */
using Enterprise.Common.Licensing;

namespace Enterprise.Eka.Interfaces.Licensing
{
    public interface ILicensingPdkFacade
    {
        LicensingStatusInfo2 GetLicensingStatusInfo2();

        LicenseOperationResult InstallActiveKey(byte[] key);

        LicenseOperationResult InstallReserveKey(byte[] key);

        LicenseOperationResult Activate(string activationCode);

        LicenseOperationResult RefreshTicket();

        void RevokeActiveKey();

        void RevokeReserveKey();

        LicenseApplicabilityCheckResult2 CheckLicenseApplicability2(LicenseObjectToCheck licenseObject);
    }
}
