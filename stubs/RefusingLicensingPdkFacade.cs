// Stand-in for the licensing engine behind ILicensingPdkFacade, which can't be had here: it always refuses, holds no licence, makes no key and accepts none.
using Enterprise.Common.Licensing;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Eka.Licensing
{
    public sealed class RefusingLicensingPdkFacade : ILicensingPdkFacade
    {
        public LicensingStatusInfo2 GetLicensingStatusInfo2()
        {
            return LicensingStatusInfo2.NoLicense;
        }

        public LicenseOperationResult InstallActiveKey(byte[] key)
        {
            return Refused(LicenseOperationStatusCode.KeyRejected);
        }

        public LicenseOperationResult InstallReserveKey(byte[] key)
        {
            return Refused(LicenseOperationStatusCode.KeyRejected);
        }

        public LicenseOperationResult Activate(string activationCode)
        {
            return Refused(LicenseOperationStatusCode.ActivationCodeRejected);
        }

        public LicenseOperationResult RefreshTicket()
        {
            return Refused(LicenseOperationStatusCode.NoActivationTicket);
        }

        public void RevokeActiveKey()
        {
        }

        public void RevokeReserveKey()
        {
        }

        public LicenseApplicabilityCheckResult2 CheckLicenseApplicability2(LicenseObjectToCheck licenseObject)
        {
            return new LicenseApplicabilityCheckResult2(
                false,
                Refused(LicenseOperationStatusCode.NoLicense),
                LicensingStatusInfo2.NoLicense);
        }

        private static LicenseOperationResult Refused(LicenseOperationStatusCode statusCode)
        {
            return new LicenseOperationResult(LicenseOperationStatus.Error, statusCode);
        }
    }
}
