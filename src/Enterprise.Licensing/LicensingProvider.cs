/*
 * Adapts a PDK facade to the licensing provider and status interfaces, mapping additional-key
 * operations onto the facade's reserve-key calls and activation codes onto Activate. Most methods
 * return the facade's result untouched. The status query and the applicability check instead
 * rewrite results that report corrupted bases. The data storage refresh is done by issuing a
 * status query.
 */
using Enterprise.Common.Licensing;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
    public sealed class LicensingProvider : ILicensingProvider, ILicensingStatusProvider
    {
        private readonly ILicensingPdkFacade _licensingPdkFacade;

        public LicensingProvider(ILicensingPdkFacade licensingPdkFacade)
        {
            _licensingPdkFacade = licensingPdkFacade;
        }

        public LicensingStatusInfo2 GetLicensingStatusInfo()
        {
            LicensingStatusInfo2 result = _licensingPdkFacade.GetLicensingStatusInfo2();
            
            // A BasesCorrupted reason is replaced by a copy with InvalidityReason.None that keeps
            // keys, dates and day counts but supplies true and false for the last two arguments
            // whatever the original values were.
            if (result.InvalidityReason == InvalidityReason.BasesCorrupted)
            {
                return new LicensingStatusInfo2(result.ActiveKey, result.AdditionalKey, result.LicenseApplicationDate, result.LicenseExpirationDate, result.DaysTillExpirationDate, result.DaysTillGracePeriodExpiration, InvalidityReason.None, true, false);
            }

            return result;
        }

        public LicenseOperationResult ChangeActiveKey(byte[] key)
        {
            return _licensingPdkFacade.InstallActiveKey(key);
        }

        public LicenseOperationResult ChangeAdditionalKey(byte[] key)
        {
            return _licensingPdkFacade.InstallReserveKey(key);
        }

        public LicenseOperationResult ApplyActivationCode(string activationCode)
        {
            return _licensingPdkFacade.Activate(activationCode);
        }

        public LicenseOperationResult RefreshTicket()
        {
            return _licensingPdkFacade.RefreshTicket();
        }

        public void RefreshDataStorage()
        {
            // The returned status is discarded; only the effects of the query on the facade matter
            // here.
            _licensingPdkFacade.GetLicensingStatusInfo2();
        }

        public void RemoveActiveKey()
        {
            _licensingPdkFacade.RevokeActiveKey();
        }

        public void RemoveAdditionalKey()
        {
            _licensingPdkFacade.RevokeReserveKey();
        }

        public LicenseApplicabilityCheckResult2 CheckLicenseApplicability(LicenseObjectToCheck licenseObject)
        {
            LicenseApplicabilityCheckResult2 result = _licensingPdkFacade.CheckLicenseApplicability2(licenseObject);

            // On DatabasesCorrupted the result is rebuilt with true as its first argument, keeping
            // the facade's operation result and status info; other status codes pass through as
            // returned.
            if (result.Result.StatusCode == LicenseOperationStatusCode.DatabasesCorrupted)
            {
                return new LicenseApplicabilityCheckResult2(true, result.Result, result.LicensingStatusInfo);                
            }

            return result;
        }
    }
}
