/*
 * Tests the wrapper that re-judges an expired licensing status against the current UTC time from a
 * time provider. A valid status must pass through as the same object. For an expired status, the
 * theory rows give the expected fully functional outcome, and the expiration date and active key
 * must stay unchanged.
 */
using System;

using Enterprise.Common.Licensing;
using Enterprise.Eka.Interfaces.Licensing;
using Moq;
using Xunit;

using static Enterprise.Licensing.Tests.LicensingStatuses;

namespace Enterprise.Licensing.Tests
{
    public class ExpirationInAllTimeZonesWrapperTests
    {
        private readonly Mock<ILicensingProvider> _wrapped = new Mock<ILicensingProvider>();
        private readonly LicensingProviderWithCorrectExpirationInAllTimeZonesWrapper _wrapper;

        public ExpirationInAllTimeZonesWrapperTests()
        {
            // Now is fixed at 15:00 UTC; every theory row is judged against this moment.
            var now = new DateTime(2026, 12, 10, 15, 0, 0, DateTimeKind.Utc);
            _wrapper = new LicensingProviderWithCorrectExpirationInAllTimeZonesWrapper(
                _wrapped.Object,
                Mock.Of<ILicensingCurrentTimeProvider>(time => time.GetCurrentTimeUtc() == now));
        }

        [Fact]
        public void ValidStatusPassesThrough()
        {
            // The date lies well before now, yet a LicenseIsValid status must come back as the
            // very same object.
            var status = Status(InvalidityReason.LicenseIsValid, new DateTime(2026, 1, 1));
            _wrapped.Setup(provider => provider.GetLicensingStatusInfo()).Returns(status);

            Assert.Same(status, _wrapper.GetLicensingStatusInfo());
        }

        /// <summary>
        /// Taking now as day zero: a plain licence expired one day back still works, but one
        /// expired two days back does not. With an activation ticket whose key expired one day
        /// back, a licence expired nine days back works, but one expired two days back does not.
        /// </summary>
        [Theory]
        [InlineData("2026-12-09", false, null, true)]
        [InlineData("2026-12-08", false, null, false)]
        [InlineData("2026-12-01", true, "2026-12-09", true)]
        [InlineData("2026-12-08", true, "2026-12-09", false)]
        public void ExpiredLicenceWorksToTheEndOfTheDayAfterItsDate(
            string licenceExpiration,
            bool isActivationTicket,
            string ticketKeyExpiration,
            bool isValid)
        {
            // A null ticket-key date becomes default(DateTime), DateTime.MinValue, for the rows
            // without a ticket.
            var activeKey = Key(isActivationTicket: isActivationTicket, expiration: ticketKeyExpiration == null ? default : DateTime.Parse(ticketKeyExpiration));
            var expired = Status(InvalidityReason.LicenseExpired, DateTime.Parse(licenceExpiration), activeKey, areChecksValid: false);
            _wrapped.Setup(provider => provider.GetLicensingStatusInfo()).Returns(expired);

            var status = _wrapper.GetLicensingStatusInfo();

            Assert.Equal(isValid, status.IsFullyFunctional());
            // The wrapper may change functionality only; the expiration date and active key must
            // come through unchanged.
            Assert.Equal(expired.LicenseExpirationDate, status.LicenseExpirationDate);
            Assert.Same(activeKey, status.ActiveKey);
        }
    }
}
