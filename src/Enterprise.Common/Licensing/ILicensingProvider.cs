/*
 * Contract for installing, removing and refreshing licensing keys, activation codes, tickets and
 * stored data, built on top of the status provider. Key changes, activation codes and ticket
 * refreshes return a LicenseOperationResult.
 */
namespace Enterprise.Common.Licensing
{
    public interface ILicensingProvider : ILicensingStatusProvider
    {
        LicenseOperationResult ChangeActiveKey(byte[] key);

        LicenseOperationResult ChangeAdditionalKey(byte[] key);

        LicenseOperationResult ApplyActivationCode(string activationCode);

        LicenseOperationResult RefreshTicket();

        void RefreshDataStorage();

        void RemoveActiveKey();

        void RemoveAdditionalKey();

        LicenseApplicabilityCheckResult2 CheckLicenseApplicability(LicenseObjectToCheck licenseObject);
    }
}
