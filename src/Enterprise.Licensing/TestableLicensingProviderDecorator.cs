/*
 * Wraps another licensing provider and forwards every call unchanged, returning the inner results
 * as they are. Only the status query adds behaviour. After the inner call, when the additional key
 * is installed, it calls the test-mode failure hook on TestProductFailuresCreator before returning
 * the same result. The decorator implements both licensing interfaces, so it can stand wherever
 * the wrapped provider was used.
 */
using Enterprise.Common.Ksn;
using Enterprise.Common.Licensing;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
    public sealed class TestableLicensingProviderDecorator : ILicensingProvider, ILicensingStatusProvider
    {
        /// <summary>
        /// Typed as ILicensingProvider, so any implementation can be wrapped, such as the pool
        /// adapter or another decorator.
        /// </summary>
        private readonly ILicensingProvider _licensingProvider;

        public TestableLicensingProviderDecorator(ILicensingProvider licensingProvider)
        {
            _licensingProvider = licensingProvider;
        }

        public LicensingStatusInfo2 GetLicensingStatusInfo()
        {
            LicensingStatusInfo2 result = _licensingProvider.GetLicensingStatusInfo();

            // The hook runs only when an additional key is installed and only after the status has
            // been fetched; the result itself is not altered.
            if( result.AdditionalKey.IsInstalled )
            {
                TestProductFailuresCreator.CreateFailureOnRequestIfTestModeIsOn();
            }
            return result;
        }

        public LicenseOperationResult ChangeActiveKey(byte[] key)
        {
            return _licensingProvider.ChangeActiveKey(key);
        }

        public LicenseOperationResult ChangeAdditionalKey(byte[] key)
        {
            return _licensingProvider.ChangeAdditionalKey(key);
        }

        public LicenseOperationResult ApplyActivationCode(string activationCode)
        {
            return _licensingProvider.ApplyActivationCode(activationCode);
        }

        public LicenseOperationResult RefreshTicket()
        {
            return _licensingProvider.RefreshTicket();
        }

        public void RefreshDataStorage()
        {
            _licensingProvider.RefreshDataStorage();
        }

        public void RemoveActiveKey()
        {
            _licensingProvider.RemoveActiveKey();
        }

        public void RemoveAdditionalKey()
        {
            _licensingProvider.RemoveAdditionalKey();
        }

        public LicenseApplicabilityCheckResult2 CheckLicenseApplicability(LicenseObjectToCheck licenseObject)
        {
            return _licensingProvider.CheckLicenseApplicability(licenseObject);
        }
    }
}
