using System;

using Enterprise.Common;
using Enterprise.Common.ReactiveTests;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Licensing;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
    /// <summary>
    /// Потокобезопасный провайдер текущего времени лицензионной подсистемы.
    /// 
    /// В случае если включены лицензионные тесты, то более приоритетным становится
    /// флаг <see cref="ILicensingDebuggingSettingsSubset.IsDebugModeEnabled"/>.
    /// Если он активен, то провайдер возвращает время из собственной конфигурационной подсистемы. В остальных
    /// случаях, а также при выключенном флаге отладки, провайдер возвращает текущее время на основе системного.
    /// </summary>
    [Concurrent]
    public sealed class LicensingCurrentTimeProvider : ILicensingCurrentTimeProvider
    {
        private readonly ICurrentTimeProvider _currentTimeProvider;
        private readonly IConfigurationLoader _configurationLoader;
        private readonly bool _isLicensingTestsEnabled;

        public LicensingCurrentTimeProvider(ICurrentTimeProvider currentTimeProvider, IConfigurationLoader configurationLoader)
        {
            _currentTimeProvider = currentTimeProvider;
            _configurationLoader = configurationLoader;
            // The test flag is read once at construction, so an existing instance keeps the value
            // it saw then.
            _isLicensingTestsEnabled = TestHarnessPresenceSignaler.IsLicensingTestsEnabled;
        }

        public DateTime GetCurrentTimeUtc()
        {
            if (_isLicensingTestsEnabled)
            {
                // The debug subset is loaded on every call, so changes to the debug flag or date
                // apply at once without recreating the provider.
                var licensingDebuggingSettingsSubset = _configurationLoader.Load<ILicensingDebuggingSettingsSubset>();
                if (licensingDebuggingSettingsSubset.IsDebugModeEnabled)
                {
                    // The configured debug date is returned as stored, with no UTC conversion.
                    return licensingDebuggingSettingsSubset.Date;
                }
            }

            return _currentTimeProvider.GetCurrentUtcTime();
        }
    }
}
