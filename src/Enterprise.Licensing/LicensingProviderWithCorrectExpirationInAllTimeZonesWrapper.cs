/*
 * Wraps a licensing provider and changes only the status it reports. An expired status is reported
 * as valid until the UTC day after the expiration date has ended, using time from the licensing
 * time provider. By default the status's own expiration date is checked. When the active key is an
 * activation ticket and the licence did not expire near the ticket's expiry, the key's expiration
 * date is checked instead. All other members forward to the wrapped provider.
 */
using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Threading;

using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
    /// <summary>
    /// Патч для исправления времени работы по ключу v16, когда устанавливается предрелизная версия продукта.
    /// Код ответственен за то, чтобы во всех часовых поясах мира ключ успешно отрабатывал свой срок до его
    /// завершения (24 часа после даты из ключа).
    /// Актуально, пока не будет реализована полноценная система с использованием активационных тикетов.
    /// </summary>
    public class LicensingProviderWithCorrectExpirationInAllTimeZonesWrapper : ILicensingProvider
    {
        private readonly ILicensingProvider _wrappedLicensingProvider;
        private readonly ILicensingCurrentTimeProvider _licensingCurrentTimeProvider;

        public LicensingProviderWithCorrectExpirationInAllTimeZonesWrapper(
            ILicensingProvider wrappedLicensingProvider,
            ILicensingCurrentTimeProvider licensingCurrentTimeProvider)
        {
            _wrappedLicensingProvider = wrappedLicensingProvider;
            _licensingCurrentTimeProvider = licensingCurrentTimeProvider;
        }

        public LicensingStatusInfo2 GetLicensingStatusInfo()
        {
            var statusInfo = _wrappedLicensingProvider.GetLicensingStatusInfo();

            // Only a status that is not fully functional and whose reason is LicenseExpired is
            // adjusted. Every other status, including one with any other invalidity reason, is
            // returned untouched.
            var isLicenseExpired = !statusInfo.IsFullyFunctional() && statusInfo.InvalidityReason == InvalidityReason.LicenseExpired;
            if (!isLicenseExpired)
            {
                return statusInfo;
            }

            var licenseExpirationDate = statusInfo.LicenseExpirationDate;
            // For an activation ticket, the key's own expiration date replaces the status date.
            // The status date is kept when the status says the licence expired near the ticket
            // expiry.
            if (statusInfo.ActiveKey.IsActivationTicket && !statusInfo.IsLicenseExpiredNearTheTicketExpired())
            {
                licenseExpirationDate = statusInfo.ActiveKey.LicenseExpirationDate;
            }

            // Only the date part of the UTC time is used, so the time of day does not matter.
            // Example: expiration at midnight of day D. On day D+1, one day back is D, which is
            // not later than D, so the status is reported valid. On day D+2, one day back is D+1,
            // which is later than D, so the expired status is returned.
            var currentTime = _licensingCurrentTimeProvider.GetCurrentTimeUtc().Date;
            var currentDayDecrementedByOne = currentTime.AddDays(-1);
            var endOfDayAfterLicenseExpiration = currentDayDecrementedByOne > licenseExpirationDate;
            if (!endOfDayAfterLicenseExpiration)
            {
                return CreateValidLicensingStatusInfo(statusInfo);
            }

            return statusInfo;
        }

        public LicenseOperationResult ChangeActiveKey(byte[] key)
        {
            return _wrappedLicensingProvider.ChangeActiveKey(key);
        }

        public LicenseOperationResult ChangeAdditionalKey(byte[] key)
        {
            return _wrappedLicensingProvider.ChangeAdditionalKey(key);
        }

        public LicenseOperationResult ApplyActivationCode(string activationCode)
        {
            return _wrappedLicensingProvider.ApplyActivationCode(activationCode);
        }

        public LicenseOperationResult RefreshTicket()
        {
            return _wrappedLicensingProvider.RefreshTicket();
        }

        public void RefreshDataStorage()
        {
            _wrappedLicensingProvider.RefreshDataStorage();
        }

        public void RemoveActiveKey()
        {
            _wrappedLicensingProvider.RemoveActiveKey();
        }

        public void RemoveAdditionalKey()
        {
            _wrappedLicensingProvider.RemoveAdditionalKey();
        }

        public LicenseApplicabilityCheckResult2 CheckLicenseApplicability(LicenseObjectToCheck licenseObject)
        {
            return _wrappedLicensingProvider.CheckLicenseApplicability(licenseObject);
        }

        private LicensingStatusInfo2 CreateValidLicensingStatusInfo(LicensingStatusInfo2 licensingStatusInfo)
        {
            // Copies the keys, dates and day counters unchanged. It only sets the reason to
            // LicenseIsValid and both check flags to true.
            return new LicensingStatusInfo2(
                licensingStatusInfo.ActiveKey,
                licensingStatusInfo.AdditionalKey,
                licensingStatusInfo.LicenseApplicationDate,
                licensingStatusInfo.LicenseExpirationDate,
                licensingStatusInfo.DaysTillExpirationDate,
                licensingStatusInfo.DaysTillGracePeriodExpiration,
                InvalidityReason.LicenseIsValid,
                isValidLicenseApplicabilityCheckResult: true,
                isValidLicensingDataCheckResult: true);
        }
    }
}
