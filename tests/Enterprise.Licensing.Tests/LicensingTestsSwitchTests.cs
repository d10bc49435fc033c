/*
 * Tests behaviour switched on by the static TestHarnessPresenceSignaler.IsLicensingTestsEnabled
 * flag and by marker files in the application base directory. It covers the testable decorator
 * throwing on request, the licensing clock using the debug date, and activation settings taking a
 * URL from a file. The flag is process-wide and the files share one directory, so the class is its
 * own collection with parallelization disabled. Dispose resets the flag and deletes both files
 * after each test.
 */
using System;
using System.IO;

using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.ReactiveTests;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Licensing;
using Enterprise.Configuration.Subsets.Updates;
using Moq;
using Xunit;

using static Enterprise.Licensing.Tests.LicensingStatuses;

namespace Enterprise.Licensing.Tests
{
    /// <summary>
    /// DisableParallelization keeps this collection from running alongside any other, since other
    /// tests could see the static flag or the files.
    /// </summary>
    [CollectionDefinition(nameof(LicensingTestsSwitchTests), DisableParallelization = true)]
    [Collection(nameof(LicensingTestsSwitchTests))]
    public class LicensingTestsSwitchTests : IDisposable
    {
        private readonly Mock<IConfigurationLoader> _configurationLoader = new Mock<IConfigurationLoader>();
        private readonly string _specialBehaviourFile;

        public LicensingTestsSwitchTests()
        {
            _specialBehaviourFile = Path.Combine(AppContext.BaseDirectory, "activation_service_url");
        }

        public void Dispose()
        {
            TestHarnessPresenceSignaler.IsLicensingTestsEnabled = false;
            // File.Delete does not throw when the file is absent, so cleanup works whichever files
            // a test created.
            File.Delete(_specialBehaviourFile);
            File.Delete(Path.Combine(AppContext.BaseDirectory, "create_test_failure"));
        }

        [Fact]
        public void TestableDecoratorFailsOnRequestUnderTestsWhenAReserveKeyIsInstalled()
        {
            var wrapped = new Mock<ILicensingProvider>();
            wrapped.Setup(provider => provider.GetLicensingStatusInfo()).Returns(Status(InvalidityReason.LicenseIsValid, additionalKey: Key()));
            var decorator = new TestableLicensingProviderDecorator(wrapped.Object);
            // The marker file alone is not enough: the call below still succeeds because the flag
            // is off.
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "create_test_failure"), string.Empty);

            Assert.True(decorator.GetLicensingStatusInfo().AdditionalKey.IsInstalled);

            TestHarnessPresenceSignaler.IsLicensingTestsEnabled = true;
            // Flag on, marker file present and an additional key installed: the call must throw.
            Assert.Throws<InvalidOperationException>(() => decorator.GetLicensingStatusInfo());

            wrapped.Setup(provider => provider.GetLicensingStatusInfo()).Returns(Status(InvalidityReason.LicenseIsValid));
            // With the additional key uninstalled, the same flag and file no longer cause a
            // failure.
            Assert.False(decorator.GetLicensingStatusInfo().AdditionalKey.IsInstalled);
        }

        [Fact]
        public void CurrentTimeIsTheDebugDateOnlyUnderLicensingTests()
        {
            var now = new DateTime(2026, 12, 10, 0, 0, 0, DateTimeKind.Utc);
            var debugDate = new DateTime(2030, 1, 1);
            var debugging = new Mock<ILicensingDebuggingSettingsSubset>();
            debugging.Setup(subset => subset.IsDebugModeEnabled).Returns(true);
            debugging.Setup(subset => subset.Date).Returns(debugDate);
            _configurationLoader.Setup(loader => loader.Load<ILicensingDebuggingSettingsSubset>()).Returns(debugging.Object);
            var systemTime = Mock.Of<ICurrentTimeProvider>(time => time.GetCurrentUtcTime() == now);

            // With the flag off, system time is returned even though debug mode is on.
            Assert.Equal(now, new LicensingCurrentTimeProvider(systemTime, _configurationLoader.Object).GetCurrentTimeUtc());

            TestHarnessPresenceSignaler.IsLicensingTestsEnabled = true;
            var underTests = new LicensingCurrentTimeProvider(systemTime, _configurationLoader.Object);
            // Flag on and debug mode on: the configured debug date replaces system time.
            Assert.Equal(debugDate, underTests.GetCurrentTimeUtc());

            // Debug mode is re-read on each call, so turning it off on the same instance brings
            // back system time.
            debugging.Setup(subset => subset.IsDebugModeEnabled).Returns(false);
            Assert.Equal(now, underTests.GetCurrentTimeUtc());
        }

        [Fact]
        public void ActivationSettingsTakeTheTestUrlOnlyUnderLicensingTests()
        {
            _configurationLoader.Setup(loader => loader.Load<IInstallationIdentitySubset>())
                .Returns(Mock.Of<IInstallationIdentitySubset>(subset => subset.InstallationIdentifier == "installation"));
            // The file's content is the URL expected to be used under licensing tests.
            File.WriteAllText(_specialBehaviourFile, "http://localhost:5000/activation/");

            var settings = new ActivationSettingsProvider(_configurationLoader.Object, "ru-RU").GetActivationSettings();

            // Without the flag, the file is ignored and the built-in activation address is used.
            Assert.StartsWith("https://activation.vendor.example/", settings.Url);
            Assert.Equal("installation", settings.InstallationId);
            Assert.Equal("ru-RU", settings.LocalizationId);
            Assert.False(string.IsNullOrEmpty(settings.ProductVersion));

            TestHarnessPresenceSignaler.IsLicensingTestsEnabled = true;
            var underTests = new ActivationSettingsProvider(_configurationLoader.Object, "ru-RU").GetActivationSettings();
            Assert.Equal("http://localhost:5000/activation/", underTests.Url);
            // Under tests, MachineId is filled from the installation identifier as well.
            Assert.Equal("installation", underTests.MachineId);
        }
    }
}
