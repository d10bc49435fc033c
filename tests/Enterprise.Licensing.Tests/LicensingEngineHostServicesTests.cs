/*
 * Tests the host services that the licensing engine uses. The data storage is expected to read
 * configuration once and to save only when there is something to persist. The environment expands
 * %TEMP% and %Data%, and the certificates come from embedded resources. The key-data provider
 * returns the active key's serial number. The proxy switcher subscribes to subset updates, hands
 * new settings to the infrastructure and disposes of its subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

using Enterprise.AI.Interop.Licensing;
using Enterprise.Common.Licensing;
using Enterprise.Common.Logging;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Licensing;
using Enterprise.Configuration.UpdateNotifications;
using Enterprise.Eka.Interfaces;
using Moq;
using Xunit;

using static Enterprise.Licensing.Tests.LicensingStatuses;

namespace Enterprise.Licensing.Tests
{
    public class LicensingEngineHostServicesTests
    {
        [Fact]
        public void DataStorageLoadsConfigurationOnceAndPersistsOnlyChangedData()
        {
            // RawData returns this very list, so changes to the list after the first Load show
            // whether the storage keeps its own copy.
            var rawData = new List<byte> { 1, 2 };
            var configurationManager = new Mock<IConfigurationManager>();
            var subset = Mock.Of<ILicensingDataSubset>(data => data.RawData == rawData);
            configurationManager.Setup(manager => manager.Load<ILicensingDataSubset>()).Returns(subset);
            var storage = new LicensingDataStorage(configurationManager.Object);

            Assert.Equal(new byte[] { 1, 2 }, storage.Load());
            rawData.Add(3);
            // Still {1, 2}: the storage took its bytes at the first Load and does not read the
            // subset again.
            Assert.Equal(new byte[] { 1, 2 }, storage.Load());
            // Two Persist calls but one Save: the first writes the stored bytes back and saves,
            // and the second must not save again.
            storage.Persist();
            storage.Persist();

            configurationManager.Verify(manager => manager.Save(subset), Times.Once());
            // Persist replaced the list's contents with the stored bytes, so the 3 added behind
            // the storage's back is gone.
            Assert.Equal(new byte[] { 1, 2 }, rawData);
        }

        [Fact]
        public void EnvironmentExpandsTheLicensingEngineVariables()
        {
            // The first argument is the value for %TEMP%, and the factory gives the value for
            // %Data%.
            var environment = new LicensingEnvironment("/tmp/licensing", () => "/var/data");

            Assert.True(environment.ExpandEnvironmentVariable("%TEMP%", out var temp));
            // A variable inside a longer string is replaced in place, and the rest of the string
            // is kept.
            Assert.True(environment.ExpandEnvironmentVariable("%Data%/crls/", out var crls));
            // An unknown variable gives false and hands back the input unchanged.
            Assert.False(environment.ExpandEnvironmentVariable("%Other%", out var other));

            Assert.Equal("/tmp/licensing", temp);
            Assert.Equal("/var/data/crls/", crls);
            Assert.Equal("%Other%", other);
        }

        [Fact]
        public void TrustedCertificatesComeFromTheEmbeddedResources()
        {
            var provider = new TrustedCertificatesProvider();

            // Single() throws unless exactly one signature certificate is returned, so the test
            // also fixes that count at one.
            var signatureCertificate = X509CertificateLoader.LoadCertificate(provider.LoadSignatureVerificationCertificates().Single());
            var serverCertificate = X509CertificateLoader.LoadCertificate(provider.LoadServerConnectionCertificate());

            Assert.Contains("SignatureVerificationCertificate", signatureCertificate.Subject);
            Assert.Contains("ServerConnectionCertificate", serverCertificate.Subject);
        }

        [Fact]
        public void KeyDataProviderGivesTheActiveKeySerialNumber()
        {
            // The expected serial numbers show that Key names its serial SN- plus its days till
            // expiration; the active key's SN-12 must be chosen, not the additional key's SN-400.
            var status = Status(InvalidityReason.LicenseIsValid, activeKey: Key(daysTillExpiration: 12), additionalKey: Key(daysTillExpiration: 400));

            var serialNumber = new LicensingKeyDataProvider(Mock.Of<ILicensingStatusProvider>(provider => provider.GetLicensingStatusInfo() == status))
                .GetLicensingKeySerialNumber();

            Assert.Equal("SN-12", serialNumber);
        }

        [Fact]
        public void ProxySettingsAreHandedToTheLicensingInfrastructureWhenTheyChange()
        {
            var handlers = new List<Action>();
            var subscription = new Mock<ISubsetUpdatingSubscription>();
            var eventSource = new Mock<IAfterSubsetUpdatedEventSource>();
            // It.IsAnyType matches every subset type, so each subscription adds its handler and
            // gets the same subscription mock.
            eventSource.Setup(source => source.SubscribeToSubsetUpdatedEvent<It.IsAnyType>(It.IsAny<Action>()))
                .Callback((Action handler) => handlers.Add(handler))
                .Returns(subscription.Object);
            var infrastructure = new LicensingInfrastructure();
            var proxySettings = new ProxySettings();
            var switcher = new LicensingProxySettingsSwitcher(
                eventSource.Object, infrastructure, () => proxySettings, Mock.Of<IComponentLogger<LicensingEventType>>());

            // Building the switcher alone leaves the infrastructure without settings.
            Assert.Null(infrastructure.ProxySettings);
            // Running one update handler reads the settings from the factory and hands them to the
            // infrastructure.
            handlers.Last()();
            switcher.Dispose();

            // Three subscriptions were made; the shared mock counts three disposals, so Dispose
            // released every one.
            Assert.Equal(3, handlers.Count);
            Assert.Same(proxySettings, infrastructure.ProxySettings);
            subscription.Verify(subscribed => subscribed.Dispose(), Times.Exactly(3));
        }
    }
}
