/*
 * Base for writers that log licensing status changes to the event log and send a license-changed
 * Ksc event. Each status is rendered as text from the active and additional keys, and a change is
 * found by comparing that text with the last one. A derived class calls InitializeLicensingStatus
 * to take the starting text and StartWatchLicensingChanges to subscribe. If the event fires before
 * any starting text exists, the first text is only stored, not logged.
 */
using System;

using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Logging;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Eka.Interfaces.Licensing;
using Enterprise.Ksc.Integration.Interfaces;
using Enterprise.Licensing.LicensingStatus;

namespace Enterprise.Licensing
{
    /// <summary>
    /// Базовый класс для компонентов, которые пишут события в журнал событий в случае изменения состояния
    /// лицензионной подсистемы.
    /// </summary>
    [Concurrent]
    public abstract class LicensingStatusChangeEventLogWriterBase
    {
        /// <summary>
        /// Holds the last status text seen; null or whitespace means there is no baseline yet. The
        /// change handler reads and writes it under _lockRoot.
        /// </summary>
        private string _lastLicensingStatusText;
        
        private readonly object _lockRoot = new object();

        private readonly string _licensingSubsystemName;
        private readonly string _eventLogCategory;
        private readonly ILicensingStatusProvider _licensingProvider;
        private readonly IEventLogLogger _eventLog;
        private readonly Action _doBeforeStatusChangeLogged;
        private readonly ILicensingStatusChangedEventProvider _licensingStatusChangedEventProvider;
        private readonly IProductSpecificKscEventsNotifier<KscEventSettingsFactoryBase> _kscEventsNotifier;
        
        protected LicensingStatusChangeEventLogWriterBase(LicensingStatusChangeEventLogWriterParameters parameters)
        {
            _licensingProvider = parameters.LicensingProvider;
            _eventLog = parameters.EventLog;
            ResourceProvider = parameters.ResourceProvider;
            FormatProvider = parameters.FormatProvider;
            _licensingSubsystemName = parameters.LicensingSubsystemName;
            _eventLogCategory = parameters.EventLogCategory;
            _doBeforeStatusChangeLogged = parameters.DoBeforeStatusChangeLogged;
            _licensingStatusChangedEventProvider = parameters.LicensingStatusChangedEventProvider;
            _kscEventsNotifier = parameters.KscEventsNotifier;
        }

        protected IResourceProvider ResourceProvider { get; }
        /// <summary>
        /// Called only for installed keys. A key that is not installed gets the key-is-absent
        /// resource string instead.
        /// </summary>
        protected abstract string CreateKeyInfoString(LicenseKeyInfo2 keyInfo, LicensingStatusInfo2 licensingStatusInfo);
        protected IFormatProvider FormatProvider { get; }
        
        protected void StartWatchLicensingChanges()
        {
            _licensingStatusChangedEventProvider.LicensingStatusChanged += HandleLicensingStatusChange;
        }

        protected void InitializeLicensingStatus()
        {
            _lastLicensingStatusText = GetCurrentStatusText();
        }

        private void NotifyAboutLicenseChangedKscEvent(string eventText)
        {
            _kscEventsNotifier.NotifyEvent(
                _kscEventsNotifier.KscEventSettingsFactory.CreateLicenseChangedEventSettings()
                    .ToKscEventWithDescription(eventText));
        }

        private void HandleLicensingStatusChange()
        {
            // The provider is queried before the lock is taken, so the lock covers only comparing
            // and storing the text.
            string newStatusText = GetCurrentStatusText();

            lock (_lockRoot)
            {
                // With no baseline, the first text becomes the baseline and nothing is logged, so
                // changes are reported from the second known status onward.
                if (_lastLicensingStatusText.IsNullOrWhiteSpace())
                {
                    _lastLicensingStatusText = newStatusText;
                    return;
                }

                if (newStatusText == _lastLicensingStatusText)
                {
                    return;
                }

                _lastLicensingStatusText = newStatusText;
            }

            // Logging runs outside the lock. The new text was already stored, so a concurrent
            // handler with the same text returns early instead of logging it twice.
            LogStatusChanged(newStatusText);
        }

        private string GetCurrentStatusText()
        {
            return CreateLogEntryEntityText(_licensingProvider.GetLicensingStatusInfo());
        }

        private void LogStatusChanged(string eventText)
        {
            // The callback runs before both the event log write and the Ksc notification.
            _doBeforeStatusChangeLogged();

            // Each change is written as a warning with event id 31000 in the configured category.
            // The same text then becomes the Ksc event description.
            _eventLog.Write(eventText, EventSeverity.Warning, _eventLogCategory, eventId: 31000);
            NotifyAboutLicenseChangedKscEvent(eventText);
        }

        private string CreateLogEntryEntityText(LicensingStatusInfo2 licensingStatusInfo)
        {
            string activeKeyInfo = GetKeyInfoText(licensingStatusInfo.ActiveKey, licensingStatusInfo);
            string additionalKeyInfo = GetKeyInfoText(licensingStatusInfo.AdditionalKey, licensingStatusInfo);

            // Both key texts and the subsystem name are put into the localized status template
            // from the resource provider.
            return EnterpriseResourcesStringsResourceProviderHelper.GetString_Licensing_StatusInfo(
                ResourceProvider, activeKeyInfo, _licensingSubsystemName, additionalKeyInfo);
        }

        private string GetKeyInfoText(LicenseKeyInfo2 keyInfo, LicensingStatusInfo2 licensingStatusInfo)
        {
            if (!keyInfo.IsInstalled)
            {
                return EnterpriseResourcesStringsResourceProviderHelper.GetString_Licensing_KeyIsAbsent(ResourceProvider);
            }

            return CreateKeyInfoString(keyInfo, licensingStatusInfo);
        }
    }
}
