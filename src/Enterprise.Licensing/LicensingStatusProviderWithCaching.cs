/*
 * Caches the status from an inner licensing status provider and reloads it when licensing-related
 * configuration changes or a periodic job fires. The first read loads the status lazily. Each
 * later reload replaces the cached value at once, calls OnLicensingStatusChanged on the status
 * manager, then logs Reloaded. Reloads come from RefreshLicensingStatus, the periodic job, updates
 * to the extra subset types or the debugging settings subset, and licensing data updates whose raw
 * bytes differ from the last ones seen. After Dispose the periodic job is cancelled and reads
 * return NoLicense.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Licensing;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Licensing;
using Enterprise.Configuration.UpdateNotifications;
using Enterprise.Eka.Interfaces.Licensing;
using Enterprise.Licensing.LicensingStatus;

namespace Enterprise.Licensing
{
    /// <summary>
    /// Потокобезопасный класс проверки состояния лицензионной подсистемы с применением кэширования.
    /// </summary>
    [Concurrent]
    public sealed class LicensingStatusProviderWithCaching : ILicensingStatusProvider, ILicensingStatusRefresher, IDisposable
    {
        private readonly object _syncRoot = new object();

        private readonly ILicensingStatusProvider _licensingStatusProvider;
        private readonly ILicensingStatusManager _licensingStatusManager;
        private readonly IAfterSubsetUpdatedEventSource _subsetUpdatedEventSource;
        private readonly IJobExecuter _jobExecuter;
        private readonly IComponentLogger<LicensingEventType> _logger;
        private readonly ICancelableDelayedJob _licensingStatusPeriodicReloader;
        private readonly IConfigurationLoader _configurationLoader;

        /// <summary>
        /// Null only before the first read or reload. It is replaced but never cleared, so later
        /// reads do not call the inner provider.
        /// </summary>
        private LicensingStatusInfo2 _cachedLicensingStatusInfo;
        
        /// <summary>
        /// Licensing data from the last licensing data update event, guarded by _syncRoot. It is
        /// null until the first event, which therefore always counts as a change.
        /// </summary>
        private ILicensingDataSubset _lastLicensingData;
        private readonly DisposedObjectGuard _disposedGuard;

        public LicensingStatusProviderWithCaching(
            ILicensingStatusProvider licensingStatusProvider,
            ILicensingStatusManager licensingStatusManager,
            IAfterSubsetUpdatedEventSource subsetUpdatedEventSource,
            IEnumerable<Type> additionalLicensingDependentSubsetTypes,
            IDelayedJobExecuter delayedJobExecuter,
            IComponentLogger<LicensingEventType> logger,
            IConfigurationLoader configurationLoader,
            TimeSpan cacheResetInterval,
            IJobExecuter jobExecuter)
        {
            _licensingStatusProvider = licensingStatusProvider;
            _licensingStatusManager = licensingStatusManager;
            _subsetUpdatedEventSource = subsetUpdatedEventSource;
            _logger = logger;
            _configurationLoader = configurationLoader;
            _jobExecuter = jobExecuter;

            _disposedGuard = new DisposedObjectGuard(this, true);

            // Each given type and the debugging settings subset share the same reload-and-notify
            // handler.
            additionalLicensingDependentSubsetTypes.ForEach(SubscribeToSubsetUpdatedEvent);
            SubscribeToSubsetUpdatedEvent(typeof(ILicensingDebuggingSettingsSubset));
            SubscribeToLicensingDataSubsetUpdatedEvent();

            // Reloads and notifies every cacheResetInterval, even when no configuration has
            // changed.
            _licensingStatusPeriodicReloader = delayedJobExecuter.StartPeriodicJob(
                cacheResetInterval, InvalidateCacheAndFireNotification);
        }

        public LicensingStatusInfo2 GetLicensingStatusInfo()
        {
            if (_disposedGuard.IsDisposed)
            {
                // Checked first, so a disposed instance neither reads the cache nor calls the
                // inner provider.
                return LicensingStatusInfo2.NoLicense;
            }

            return _cachedLicensingStatusInfo ?? ReloadLicensingStatusCache();
        }

        public void RefreshLicensingStatus()
        {
            // Reloads immediately instead of clearing the cache, and notifies listeners even if
            // the status is unchanged.
            InvalidateCacheAndFireNotification();
        }

        public void Dispose()
        {
            _disposedGuard.DisposeOnce(() =>
            {
                _licensingStatusPeriodicReloader.BlockingCancel();
            });
        }

        private LicensingStatusInfo2 ReloadLicensingStatusCache()
        {
            LicensingStatusInfo2 newCachedLicensingStatusInfo = _licensingStatusProvider.GetLicensingStatusInfo();
            _cachedLicensingStatusInfo = newCachedLicensingStatusInfo;

            return newCachedLicensingStatusInfo;
        }

        private void InvalidateCacheAndFireNotification()
        {
            // The cache is refreshed before the manager is notified, so listeners that read
            // through this provider in response see the new value.
            ReloadLicensingStatusCache();
            _licensingStatusManager.OnLicensingStatusChanged();
            _logger.Write(LicensingEventType.Reloaded);
        }

        private void SubscribeToSubsetUpdatedEvent(Type subsetType)
        {
            _subsetUpdatedEventSource.SubscribeToSubsetUpdatedEvent(subsetType, InvalidateCacheAndFireNotification);
        }

        private void SubscribeToLicensingDataSubsetUpdatedEvent()
        {
            _subsetUpdatedEventSource.SubscribeToSubsetUpdatedEvent(typeof(ILicensingDataSubset), () =>
            {
                var newLicensingData = _configurationLoader.Load<ILicensingDataSubset>();

                bool isDataDifferent;
                lock (_syncRoot)
                {
                    // Compares byte content, not references. The new subset is stored either way,
                    // so the next event compares against it.
                    isDataDifferent = _lastLicensingData == null || !_lastLicensingData.RawData.SequenceEqual(newLicensingData.RawData);
                    _lastLicensingData = newLicensingData;
                }

                if (isDataDifferent)
                {
                    // The reload is queued on the job executer instead of running inside the
                    // configuration event callback.
                    _jobExecuter.Add(InvalidateCacheAndFireNotification);
                }
            });
        }
    }
}
