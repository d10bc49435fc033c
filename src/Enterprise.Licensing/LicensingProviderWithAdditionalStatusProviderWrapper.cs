/*
 * Puts two sources behind one ILicensingProvider. Status reads go to a separate status provider,
 * and every key change, activation, refresh, removal and applicability check goes to the main
 * provider.
 */
using Enterprise.Common.Licensing;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
    public sealed class LicensingProviderWithAdditionalStatusProviderWrapper : ILicensingProvider
    {
        private readonly ILicensingProvider _provider;
        /// <summary>
        /// Used only by GetLicensingStatusInfo. What it reports is returned as is, even right after
        /// a change made through _provider.
        /// </summary>
        private readonly ILicensingStatusProvider _readonlyProvider;

        public LicensingProviderWithAdditionalStatusProviderWrapper(
            ILicensingProvider provider,
            ILicensingStatusProvider readonlyProvider)
        {
            _provider = provider;
            _readonlyProvider = readonlyProvider;
        }

        public LicensingStatusInfo2 GetLicensingStatusInfo()
        {
            // This call is not forwarded to _provider, so _provider's own GetLicensingStatusInfo
            // is never called through this wrapper.
            return _readonlyProvider.GetLicensingStatusInfo();
        }

        public LicenseOperationResult ChangeActiveKey(byte[] key)
        {
            // From here on, each result comes from the main provider unchanged.
            return _provider.ChangeActiveKey(key);
        }

        public LicenseOperationResult ChangeAdditionalKey(byte[] key)
        {
            return _provider.ChangeAdditionalKey(key);
        }

        public LicenseOperationResult ApplyActivationCode(string activationCode)
        {
            return _provider.ApplyActivationCode(activationCode);
        }

        public LicenseOperationResult RefreshTicket()
        {
            return _provider.RefreshTicket();
        }

        public void RefreshDataStorage()
        {
            _provider.RefreshDataStorage();
        }

        public void RemoveActiveKey()
        {
            _provider.RemoveActiveKey();
        }

        public void RemoveAdditionalKey()
        {
            _provider.RemoveAdditionalKey();
        }

        public LicenseApplicabilityCheckResult2 CheckLicenseApplicability(LicenseObjectToCheck licenseObject)
        {
            return _provider.CheckLicenseApplicability(licenseObject);
        }
    }
}
