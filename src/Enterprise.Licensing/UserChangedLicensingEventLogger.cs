/*
 * Records a licensing change made either through KSC or by a named user. Both public entry points
 * build a localized message from the resource provider and pass it to one private method. That
 * method first writes the message to the event log as Information under the configured category
 * and a fixed event id. It then sends the same text as a KSC event description.
 */
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Ksc.Integration.Interfaces;

namespace Enterprise.Licensing
{
    public sealed class UserChangedLicensingEventLogger
    {
        private readonly string _eventLogCategory;
        private readonly IEventLogLogger _eventLog;
        private readonly IResourceProvider _resourceProvider;
        private readonly IProductSpecificKscEventsNotifier<KscEventSettingsFactoryBase> _kscEventsNotifier;
        

        public UserChangedLicensingEventLogger(
            string eventLogCategory, 
            IResourceProvider resourceProvider, 
            IEventLogLogger eventLog, 
            IProductSpecificKscEventsNotifier<KscEventSettingsFactoryBase> kscEventsNotifier)
        {
            _eventLogCategory = eventLogCategory;
            _resourceProvider = resourceProvider;
            _eventLog = eventLog;
            _kscEventsNotifier = kscEventsNotifier;
        }

        public void LogLicenseWasChangedByKsc()
        {
            LogLicenseWasChangedEvent(_resourceProvider.GetString_Licensing_KscChangedSomething());
        }

        public void LogLicenseWasChangedByUser(string userWhoChangedLicensingState)
        {
            LogLicenseWasChangedEvent(_resourceProvider.GetString_Licensing_UserChangedSomething(userWhoChangedLicensingState));
        }

        private void LogLicenseWasChangedEvent(string eventMessage)
        {
            // One id covers both KSC and user changes; the two differ only in message text.
            const uint licenseWasChangedEventId = 31022;

            _eventLog.Write(eventMessage, EventSeverity.Information, _eventLogCategory, licenseWasChangedEventId);
            // Both entry points take their settings from the user-changed-license factory method
            // and attach the message as the event description.
            _kscEventsNotifier.NotifyEvent(
                _kscEventsNotifier.KscEventSettingsFactory.CreateUserChangedLicenseEventSettings().ToKscEventWithDescription(eventMessage));
        }
    }
}
