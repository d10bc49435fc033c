/*
 * Builds the licensing fixtures the tests share through using static: keys, status snapshots and
 * operation results, with defaults so each test sets only the fields it checks.
 */
using System;

using Enterprise.Common.Licensing;

namespace Enterprise.Licensing.Tests
{
    internal static class LicensingStatuses
    {
        public static LicenseKeyInfo2 Key(bool isInstalled = true, bool isActivationTicket = false, DateTime expiration = default, int daysTillExpiration = 0)
        {
            // The serial number is derived from the day count, e.g. 6 gives "SN-6", so keys with
            // different day counts get different serials.
            return new LicenseKeyInfo2(isInstalled, isActivationTicket, "SN-" + daysTillExpiration, expiration, daysTillExpiration);
        }

        public static LicensingStatusInfo2 Status(
            InvalidityReason reason,
            DateTime expiration = default,
            LicenseKeyInfo2 activeKey = null,
            LicenseKeyInfo2 additionalKey = null,
            bool areChecksValid = true)
        {
            // Null keys default to an installed active key and an uninstalled additional key, and
            // areChecksValid fills both check flags.
            return new LicensingStatusInfo2(
                activeKey ?? Key(),
                additionalKey ?? Key(isInstalled: false),
                DateTime.MinValue,
                expiration,
                10,
                20,
                reason,
                areChecksValid,
                areChecksValid);
        }

        public static LicenseOperationResult Result(LicenseOperationStatus status = LicenseOperationStatus.Error)
        {
            // Every result carries KeyRejected; only the status varies.
            return new LicenseOperationResult(status, LicenseOperationStatusCode.KeyRejected);
        }
    }
}
