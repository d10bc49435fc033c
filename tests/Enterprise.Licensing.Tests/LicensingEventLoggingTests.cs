/*
 * Tests the event-log and notifier output of licensing changes. A status-change writer is expected
 * to write only when the status text differs from the last one it saw. A second logger is expected
 * to write licence changes made by a user or by Ksc. Every entry must reach both the event log and
 * the Ksc notifier with the same text and the matching event settings.
 */
using Enterprise.Common.Licensing;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Ksc.Integration.Interfaces;
using Enterprise.Licensing.LicensingStatus;
using Moq;
using Xunit;

using static Enterprise.Licensing.Tests.LicensingStatuses;

namespace Enterprise.Licensing.Tests
{
    public class LicensingEventLoggingTests
    {
        private readonly Mock<IEventLogLogger> _eventLog = new Mock<IEventLogLogger>();
        private readonly Mock<IProductSpecificKscEventsNotifier<KscEventSettingsFactoryBase>> _kscNotifier =
            new Mock<IProductSpecificKscEventsNotifier<KscEventSettingsFactoryBase>>();
        /// <summary>
        /// Two distinct settings objects let the checks tell which factory method supplied an
        /// event's settings.
        /// </summary>
        private readonly KscEventSettings _licenseChangedSettings = new KscEventSettings();
        private readonly KscEventSettings _userChangedSettings = new KscEventSettings();
        /// <summary>
        /// The status template takes the active key's text, the subsystem name and the reserve
        /// key's text; the user template takes the user name.
        /// </summary>
        private readonly IResourceProvider _resources = Mock.Of<IResourceProvider>(resources =>
            resources.GetString("Licensing_StatusInfo") == "{0} in {1}, reserve {2}"
            && resources.GetString("Licensing_KeyIsAbsent") == "absent"
            && resources.GetString("Licensing_KscChangedSomething") == "KSC changed the licence"
            && resources.GetString("Licensing_UserChangedSomething") == "{0} changed the licence");

        public LicensingEventLoggingTests()
        {
            // The notifier's factory hands out the two settings objects above, one for each event
            // kind.
            _kscNotifier.Setup(notifier => notifier.KscEventSettingsFactory).Returns(Mock.Of<KscEventSettingsFactoryBase>(factory =>
                factory.CreateLicenseChangedEventSettings() == _licenseChangedSettings
                && factory.CreateUserChangedLicenseEventSettings() == _userChangedSettings));
        }

        [Fact]
        public void ChangedStatusTextIsWrittenToTheEventLogAndKsc()
        {
            var status = Status(InvalidityReason.LicenseIsValid, activeKey: Key(daysTillExpiration: 30));
            var eventManager = new LicensingStatusChangedEventManager();
            var beforeLogged = 0;
            var statusProvider = new Mock<ILicensingStatusProvider>();
            // Returns(() => status) reads the variable on each call, so reassigning status below
            // changes what the writer sees.
            statusProvider.Setup(provider => provider.GetLicensingStatusInfo()).Returns(() => status);
            // The subsystem name fills {1} of the status template and "Licensing" is the event-log
            // category. The last action is counted in beforeLogged, and the test expects it to run
            // once for each write.
            var writer = new StatusChangeEventLogWriter(new LicensingStatusChangeEventLogWriterParameters(
                eventManager,
                statusProvider.Object,
                _eventLog.Object,
                _resources,
                null,
                _kscNotifier.Object,
                "Licensing subsystem",
                "Licensing",
                () => beforeLogged++));

            // Both notifications bring the status that was current when watching started, and the
            // test expects nothing to be written for them.
            eventManager.OnLicensingStatusChanged();
            eventManager.OnLicensingStatusChanged();
            // The new serial SN-29 and the added reserve key change the text, so this notification
            // is written.
            status = Status(InvalidityReason.LicenseIsValid, activeKey: Key(daysTillExpiration: 29), additionalKey: Key(daysTillExpiration: 400));
            eventManager.OnLicensingStatusChanged();
            // An active key that is not installed and a missing reserve key both show as the
            // Licensing_KeyIsAbsent text.
            status = Status(InvalidityReason.LicenseExpired, activeKey: Key(isInstalled: false));
            eventManager.OnLicensingStatusChanged();

            // Both writes are Warnings with id 31000, although the first status is valid and the
            // second is expired.
            VerifyWritten("SN-29 in Licensing subsystem, reserve SN-400", EventSeverity.Warning, 31000, _licenseChangedSettings);
            VerifyWritten("absent in Licensing subsystem, reserve absent", EventSeverity.Warning, 31000, _licenseChangedSettings);
            // Exactly two writes in all, and the before-write action ran once for each.
            _eventLog.Verify(log => log.Write(It.IsAny<string>(), It.IsAny<EventSeverity>(), It.IsAny<string>(), It.IsAny<uint>()), Times.Exactly(2));
            Assert.Equal(2, beforeLogged);
        }

        [Fact]
        public void LicenceChangedByAUserOrKscIsWrittenToTheEventLogAndKsc()
        {
            var logger = new UserChangedLicensingEventLogger("Licensing", _resources, _eventLog.Object, _kscNotifier.Object);

            // A user change puts the user name into the template, and a Ksc change uses its fixed
            // text. Both are Information entries with id 31022 and carry the user-changed
            // settings.
            logger.LogLicenseWasChangedByUser("admin");
            logger.LogLicenseWasChangedByKsc();

            VerifyWritten("admin changed the licence", EventSeverity.Information, 31022, _userChangedSettings);
            VerifyWritten("KSC changed the licence", EventSeverity.Information, 31022, _userChangedSettings);
        }

        /// <summary>
        /// Expects one event-log entry with the given text, severity and id under the "Licensing"
        /// category, and one notifier event with the same text and settings.
        /// </summary>
        private void VerifyWritten(string text, EventSeverity severity, uint eventId, KscEventSettings kscEventSettings)
        {
            _eventLog.Verify(log => log.Write(text, severity, "Licensing", eventId), Times.Once());
            _kscNotifier.Verify(
                notifier => notifier.NotifyEvent(It.Is<KscEvent>(kscEvent => kscEvent.Description == text && kscEvent.Settings == kscEventSettings)),
                Times.Once());
        }

        /// <summary>
        /// Minimal writer that shows each key as its serial number; absent keys get the resource
        /// text instead, as the expected messages show.
        /// </summary>
        private sealed class StatusChangeEventLogWriter : LicensingStatusChangeEventLogWriterBase
        {
            public StatusChangeEventLogWriter(LicensingStatusChangeEventLogWriterParameters parameters)
                : base(parameters)
            {
                // Watching starts in the constructor, and the test expects the status at this
                // moment to count as already seen.
                StartWatchLicensingChanges();
            }

            protected override string CreateKeyInfoString(LicenseKeyInfo2 keyInfo, LicensingStatusInfo2 licensingStatusInfo)
            {
                return keyInfo.SerialNumber;
            }
        }
    }
}
