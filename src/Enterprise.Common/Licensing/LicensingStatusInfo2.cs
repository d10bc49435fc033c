/*
 * Immutable snapshot of the whole licensing state: details of both keys, overall application and
 * expiration dates, day counters, the invalidity reason and two check flags. A shared NoLicense
 * instance represents the absent-license state, with both keys marked not installed. The
 * constructor stores values as given, and LicensingStatusInfo2Extensions combines them to decide
 * whether the product is fully functional.
 */
using System;

namespace Enterprise.Common.Licensing
{
    public sealed class LicensingStatusInfo2
    {
        /// <summary>
        /// One instance serves both key slots of NoLicense, which works because LicenseKeyInfo2
        /// exposes only getters.
        /// </summary>
        private static readonly LicenseKeyInfo2 NotInstalledKey = new LicenseKeyInfo2(false, false, string.Empty, DateTime.MinValue, 0);

        /// <summary>
        /// InvalidityReason.None rather than LicenseIsValid, together with both flags set to false,
        /// makes IsFullyFunctional return false for this instance.
        /// </summary>
        public static readonly LicensingStatusInfo2 NoLicense = new LicensingStatusInfo2(
            NotInstalledKey,
            NotInstalledKey,
            DateTime.MinValue,
            DateTime.MinValue,
            0,
            0,
            InvalidityReason.None,
            isValidLicenseApplicabilityCheckResult: false,
            isValidLicensingDataCheckResult: false);

        public LicensingStatusInfo2(
            LicenseKeyInfo2 activeKey,
            LicenseKeyInfo2 additionalKey,
            DateTime licenseApplicationDate,
            DateTime licenseExpirationDate,
            int daysTillExpirationDate,
            int daysTillGracePeriodExpiration,
            InvalidityReason invalidityReason,
            bool isValidLicenseApplicabilityCheckResult,
            bool isValidLicensingDataCheckResult)
        {
            ActiveKey = activeKey;
            AdditionalKey = additionalKey;
            LicenseApplicationDate = licenseApplicationDate;
            LicenseExpirationDate = licenseExpirationDate;
            DaysTillExpirationDate = daysTillExpirationDate;
            DaysTillGracePeriodExpiration = daysTillGracePeriodExpiration;
            InvalidityReason = invalidityReason;
            IsValidLicenseApplicabilityCheckResult = isValidLicenseApplicabilityCheckResult;
            IsValidLicensingDataCheckResult = isValidLicensingDataCheckResult;
        }

        public LicenseKeyInfo2 ActiveKey { get; }

        public LicenseKeyInfo2 AdditionalKey { get; }

        public DateTime LicenseApplicationDate { get; }

        public DateTime LicenseExpirationDate { get; }

        /// <summary>
        /// Not computed from LicenseExpirationDate; the caller supplies both values.
        /// </summary>
        public int DaysTillExpirationDate { get; }

        public int DaysTillGracePeriodExpiration { get; }

        public InvalidityReason InvalidityReason { get; }

        public bool IsValidLicenseApplicabilityCheckResult { get; }

        public bool IsValidLicensingDataCheckResult { get; }
    }
}
