/*
 * Carries the dependencies and settings for LicensingStatusChangeEventLogWriterBase in one object.
 * The constructor only stores each argument in a get-only property without checking it, so null
 * values pass straight to the writer.
 */
using System;

using Enterprise.Common.Licensing;
using Enterprise.Common.Logging;
using Enterprise.Common.Localizing;
using Enterprise.Ksc.Integration.Interfaces;
using Enterprise.Licensing.LicensingStatus;

namespace Enterprise.Licensing
{
    public class LicensingStatusChangeEventLogWriterParameters
    {
        public LicensingStatusChangeEventLogWriterParameters(
            ILicensingStatusChangedEventProvider licensingStatusChangedEventProvider,
            ILicensingStatusProvider licensingProvider,
            IEventLogLogger eventLog,
            IResourceProvider resourceProvider,
            IFormatProvider formatProvider,
            IProductSpecificKscEventsNotifier<KscEventSettingsFactoryBase> kscEventsNotifier,
            string licensingSubsystemName,
            string eventLogCategory,
            Action doBeforeStatusChangeLogged)
        {
            LicensingStatusChangedEventProvider = licensingStatusChangedEventProvider;
            LicensingProvider = licensingProvider;
            EventLog = eventLog;
            ResourceProvider = resourceProvider;
            FormatProvider = formatProvider;
            KscEventsNotifier = kscEventsNotifier;
            LicensingSubsystemName = licensingSubsystemName;
            EventLogCategory = eventLogCategory;
            DoBeforeStatusChangeLogged = doBeforeStatusChangeLogged;
        }

        /// <summary>
        /// The writer subscribes to this provider's LicensingStatusChanged event. The status itself
        /// is read from LicensingProvider.
        /// </summary>
        public ILicensingStatusChangedEventProvider LicensingStatusChangedEventProvider { get; }

        public ILicensingStatusProvider LicensingProvider { get; }

        public IEventLogLogger EventLog { get; }

        public IResourceProvider ResourceProvider { get; }

        public IFormatProvider FormatProvider { get; }

        public IProductSpecificKscEventsNotifier<KscEventSettingsFactoryBase> KscEventsNotifier { get; }

        /// <summary>
        /// Put into the status text alongside the two key descriptions.
        /// </summary>
        public string LicensingSubsystemName { get; }
        /// <summary>
        /// Category used for every event log entry the writer makes.
        /// </summary>
        public string EventLogCategory { get; }
        /// <summary>
        /// Invoked by the writer right before each status change is written to the event log.
        /// </summary>
        public Action DoBeforeStatusChangeLogged { get; }
    }
}
