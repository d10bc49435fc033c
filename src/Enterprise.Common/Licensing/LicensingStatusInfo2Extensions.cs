/*
 * Derived checks over licensing status. Full functionality needs LicenseIsValid plus both check
 * flags, and an installed activation ticket needs both key flags.
 */
using System;

namespace Enterprise.Common.Licensing
{
    public static class LicensingStatusInfo2Extensions
    {
        public static bool IsFullyFunctional(this LicensingStatusInfo2 licensingStatusInfo)
        {
            return licensingStatusInfo.InvalidityReason == InvalidityReason.LicenseIsValid
                && licensingStatusInfo.IsValidLicenseApplicabilityCheckResult
                && licensingStatusInfo.IsValidLicensingDataCheckResult;
        }

        public static bool IsLicenseExpiredNearTheTicketExpired(this LicensingStatusInfo2 licensingStatusInfo)
        {
            // Duration ignores which date is later: a gap of 23 hours in either direction returns
            // true, exactly 24 hours still returns true, and 25 hours returns false.
            var difference = licensingStatusInfo.LicenseExpirationDate - licensingStatusInfo.ActiveKey.LicenseExpirationDate;
            return difference.Duration() <= TimeSpan.FromDays(1);
        }

        public static bool IsActivationTicketInstalled(this LicenseKeyInfo2 keyInfo)
        {
            return keyInfo.IsInstalled && keyInfo.IsActivationTicket;
        }
    }
}
