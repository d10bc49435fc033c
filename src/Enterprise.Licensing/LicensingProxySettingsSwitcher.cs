/*
 * Keeps the licensing infrastructure's proxy settings in step with configuration. An update to the
 * proxy settings subset, the proxy login subset or the proxy password subset each re-reads the
 * complete settings through the getter and pushes them to the infrastructure. The constructor
 * subscribes but applies nothing itself, so settings reach the infrastructure only after one of
 * those subsets is updated. Dispose ends all three subscriptions.
 */
using System;

using Enterprise.AI.Interop.Licensing;
using Enterprise.Common.Logging;
using Enterprise.Configuration.Subsets.Miscellaneous;
using Enterprise.Configuration.UpdateNotifications;
using Enterprise.Eka.Interfaces;

namespace Enterprise.Licensing
{
    public sealed class LicensingProxySettingsSwitcher : IDisposable
    {
        private readonly LicensingInfrastructure _licensingInfrastructure;
        /// <summary>
        /// Called on every update to fetch the current settings, so the login and password are read
        /// together with the rest instead of being taken from the changed subset alone.
        /// </summary>
        private readonly Func<ProxySettings> _proxySettingsGetter;
        private readonly IComponentLogger<LicensingEventType> _logger;

        private readonly ISubsetUpdatingSubscription _proxySettingsSubsetUpdatingSubscription;
        private readonly ISubsetUpdatingSubscription _proxyAuthenticationLoginSubsetUpdatingSubscription;
        private readonly ISubsetUpdatingSubscription _proxyAuthenticationPasswordSubsetUpdatingSubscription;

        public LicensingProxySettingsSwitcher(
            IAfterSubsetUpdatedEventSource configurationAfterSubsetUpdatedEventSource,
            LicensingInfrastructure licensingInfrastructure,
            Func<ProxySettings> proxySettingsGetter,
            IComponentLogger<LicensingEventType> logger)
        {
            _licensingInfrastructure = licensingInfrastructure;
            _proxySettingsGetter = proxySettingsGetter;
            _logger = logger;

            _proxySettingsSubsetUpdatingSubscription = configurationAfterSubsetUpdatedEventSource
                .SubscribeToSubsetUpdatedEvent<IProxySettings2>(UpdateLicensingProxySettings);

            _proxyAuthenticationLoginSubsetUpdatingSubscription = configurationAfterSubsetUpdatedEventSource
                .SubscribeToSubsetUpdatedEvent<IProxyAuthenticationLoginSubset>(UpdateLicensingProxySettings);

            _proxyAuthenticationPasswordSubsetUpdatingSubscription = configurationAfterSubsetUpdatedEventSource
                .SubscribeToSubsetUpdatedEvent<IProxyAuthenticationPasswordSubset>(UpdateLicensingProxySettings);
        }

        public void Dispose()
        {
            _proxySettingsSubsetUpdatingSubscription.Dispose();
            _proxyAuthenticationLoginSubsetUpdatingSubscription.Dispose();
            _proxyAuthenticationPasswordSubsetUpdatingSubscription.Dispose();
        }

        private void UpdateLicensingProxySettings()
        {
            // All three subsets lead here, so a change to the password alone still resends the
            // whole settings object.
            _licensingInfrastructure.SetProxySettings(_proxySettingsGetter());
            _logger.WriteVerbose("Proxy settings are updated on the licensing infrastructures.");
        }
    }
}
