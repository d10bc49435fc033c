/*
 * Tests ActivationTicketRefresher, which decides whether the activation ticket is due and records
 * each attempt, and the auto-refreshers that run ticket and data storage refreshes from a periodic
 * job. The constructor fixes the clock and makes the stored refresh status a property-backed mock
 * last checked the day before. It supplies the resource strings for the failure message and
 * captures the hourly job into _poll. It installs an active ticket key with six days left, so by
 * default a refresh is due.
 */
using System;

using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Licensing;
using Moq;
using Xunit;

using static Enterprise.Licensing.Tests.LicensingStatuses;

namespace Enterprise.Licensing.Tests
{
    public class PeriodicRefreshTests
    {
        /// <summary>
        /// The time is mid-morning UTC, so Now.Date and Now differ, and the check-date assertions
        /// must use the date.
        /// </summary>
        private static readonly DateTime Now = new DateTime(2026, 12, 10, 9, 30, 0, DateTimeKind.Utc);

        private readonly Mock<ILicensingProvider> _licensingProvider = new Mock<ILicensingProvider>();
        private readonly Mock<IConfigurationManager> _configurationManager = new Mock<IConfigurationManager>();
        private readonly Mock<IActivationTicketRefreshStatusSubset> _refreshStatus = new Mock<IActivationTicketRefreshStatusSubset>();
        private readonly Mock<IEventLogLogger> _eventLog = new Mock<IEventLogLogger>();
        private readonly Mock<IComponentLogger> _logger = new Mock<IComponentLogger>();
        private readonly Mock<IDelayedJobExecuter> _delayedJobExecuter = new Mock<IDelayedJobExecuter>();
        private readonly ActivationTicketRefresher _refresher;
        private Action _poll;

        public PeriodicRefreshTests()
        {
            // Only a one-hour period matches, the period both auto-refreshers receive below; the
            // job is stored so tests can run a poll by hand.
            _delayedJobExecuter.Setup(executer => executer.StartPeriodicJob(TimeSpan.FromHours(1), It.IsAny<Action>()))
                .Callback<TimeSpan, Action>((period, job) => _poll = job);
            // SetupAllProperties makes the properties keep assigned values, so values the
            // refresher writes can be read back.
            _refreshStatus.SetupAllProperties();
            _refreshStatus.Object.LastCheckDate = Now.Date.AddDays(-1);
            _configurationManager.Setup(manager => manager.Load<IActivationTicketRefreshStatusSubset>()).Returns(_refreshStatus.Object);
            // The message template takes the status code text as {0} and the days left as {1}.
            var resources = Mock.Of<IResourceProvider>(provider =>
                provider.GetString("Licensing_RefreshTicketErrorStatus") == "Ticket not refreshed: {0}; {1} days left."
                && provider.GetString("Licensing_LicenseOperationStatusCode_ConnectionTimeout") == "no connection");
            _refresher = new ActivationTicketRefresher(
                _licensingProvider.Object,
                _configurationManager.Object,
                Mock.Of<ICurrentTimeProvider>(time => time.GetCurrentUtcTime() == Now),
                _eventLog.Object,
                _logger.Object,
                resources);
            InstallActiveKey(Key(isActivationTicket: true, daysTillExpiration: 6));
        }

        [Fact]
        public void DailyTicketRefreshSavesItsStatusAndWritesAFailureToTheEventLog()
        {
            var failure = new LicenseOperationResult(LicenseOperationStatus.Error, LicenseOperationStatusCode.ConnectionTimeout);
            _licensingProvider.Setup(provider => provider.RefreshTicket()).Returns(failure);
            // The auto-refresher is kept only for the periodic job it registers into _poll.
            new ActivationTicketAutoRefresher(_refresher, _delayedJobExecuter.Object, _logger.Object, TimeSpan.FromHours(1));

            // A refresh is due here: the ticket is installed and the last check was the day
            // before.
            _poll();

            Assert.Equal(LicenseOperationStatusCode.ConnectionTimeout, _refreshStatus.Object.LastStatusCode);
            Assert.Equal(Now.Date, _refreshStatus.Object.LastCheckDate);
            _configurationManager.Verify(manager => manager.Save(_refreshStatus.Object), Times.Once());
            // "no connection" comes from the ConnectionTimeout resource and 6 from the key's
            // daysTillExpiration, written as a Warning with source "Licensing".
            _eventLog.Verify(log => log.Write("Ticket not refreshed: no connection; 6 days left.", EventSeverity.Warning, "Licensing", 2055), Times.Once());
        }

        [Fact]
        public void SuccessfulRefreshWritesNothingToTheEventLog()
        {
            _licensingProvider.Setup(provider => provider.RefreshTicket()).Returns(Result(LicenseOperationStatus.Success));

            // Called directly, a successful refresh still saves its status.
            _refresher.RefreshTicket();

            _configurationManager.Verify(manager => manager.Save(_refreshStatus.Object), Times.Once());
            // Nothing at all may reach the event log on success.
            _eventLog.VerifyNoOtherCalls();
        }

        [Fact]
        public void NoRefreshWithoutAnInstalledTicketOrWhenCheckedToday()
        {
            // The default setup makes a refresh due.
            Assert.True(_refresher.ShouldRefresh());

            InstallActiveKey(Key(isActivationTicket: false));
            // A key that is not an activation ticket needs no refresh.
            Assert.False(_refresher.ShouldRefresh());

            InstallActiveKey(Key(isInstalled: false, isActivationTicket: true));
            // An activation ticket that is not installed needs no refresh either.
            Assert.False(_refresher.ShouldRefresh());

            InstallActiveKey(Key(isActivationTicket: true));
            // An installed ticket already checked today needs no refresh.
            _refreshStatus.Object.LastCheckDate = Now.Date;
            Assert.False(_refresher.ShouldRefresh());
        }

        [Fact]
        public void DataStorageIsRefreshedPeriodicallyAndAFailedPollIsLogged()
        {
            // The first storage refresh throws, the second succeeds.
            _licensingProvider.SetupSequence(provider => provider.RefreshDataStorage())
                .Throws(new InvalidOperationException("engine is busy"))
                .Pass();
            new LicensingDataStorageAutoRefresher(_licensingProvider.Object, _delayedJobExecuter.Object, _logger.Object, TimeSpan.FromHours(1));

            // The first poll's exception must be caught inside the job; if it escaped, this call
            // would fail the test and the second poll would not run.
            _poll();
            _poll();

            _licensingProvider.Verify(provider => provider.RefreshDataStorage(), Times.Exactly(2));
            // The failure is logged once at information level, with the exception's message in the
            // text.
            _logger.Verify(logger => logger.WriteInformation(It.Is<string>(message => message.Contains("engine is busy"))), Times.Once());
        }

        private void InstallActiveKey(LicenseKeyInfo2 activeKey)
        {
            // Replacing the setup makes every later status read see the new active key.
            _licensingProvider.Setup(provider => provider.GetLicensingStatusInfo())
                .Returns(Status(InvalidityReason.LicenseIsValid, activeKey: activeKey));
        }
    }
}
