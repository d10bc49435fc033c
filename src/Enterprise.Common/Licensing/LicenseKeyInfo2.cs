/*
 * Immutable snapshot of one license key's installation state, kind, serial number and expiration.
 * Arguments are stored unchanged, so DaysTillExpirationDate is never derived from or checked
 * against LicenseExpirationDate.
 */
using System;

namespace Enterprise.Common.Licensing
{
    public sealed class LicenseKeyInfo2
    {
        public LicenseKeyInfo2(
            bool isInstalled,
            bool isActivationTicket,
            string serialNumber,
            DateTime licenseExpirationDate,
            int daysTillExpirationDate)
        {
            IsInstalled = isInstalled;
            IsActivationTicket = isActivationTicket;
            SerialNumber = serialNumber;
            LicenseExpirationDate = licenseExpirationDate;
            DaysTillExpirationDate = daysTillExpirationDate;
        }

        /// <summary>
        /// IsActivationTicketInstalled returns true only when both this flag and IsActivationTicket
        /// are true.
        /// </summary>
        public bool IsInstalled { get; }

        public bool IsActivationTicket { get; }

        public string SerialNumber { get; }

        public DateTime LicenseExpirationDate { get; }

        public int DaysTillExpirationDate { get; }
    }
}
