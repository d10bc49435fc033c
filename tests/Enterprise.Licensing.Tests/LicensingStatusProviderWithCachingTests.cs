/*
 * Drives LicensingStatusProviderWithCaching through captured callbacks so every reload fires
 * synchronously. The constructor records each subset-updated handler by subset type and captures
 * the five-minute periodic job. It also makes the job executer run queued work inline. The wrapped
 * provider returns a new status object per call, letting Assert.Same and NotSame tell a cached
 * answer from a reload. Each LicensingStatusChanged event increments _notifications. Tests cover
 * the cache and its reload triggers, reloading licensing data only when its raw bytes change, and
 * disposal.
 */
using System;
using System.Collections.Generic;

using Enterprise.Common.Licensing;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Licensing;
using Enterprise.Configuration.Subsets.Updates;
using Enterprise.Configuration.UpdateNotifications;
using Enterprise.Licensing.LicensingStatus;
using Moq;
using Xunit;

using static Enterprise.Licensing.Tests.LicensingStatuses;

namespace Enterprise.Licensing.Tests
{
    public class LicensingStatusProviderWithCachingTests
    {
        /// <summary>
        /// One handler per subset type; a later subscription for the same type overwrites the
        /// earlier one.
        /// </summary>
        private readonly Dictionary<Type, Action> _subsetUpdatedHandlers = new Dictionary<Type, Action>();
        private readonly Mock<ILicensingStatusProvider> _wrapped = new Mock<ILicensingStatusProvider>();
        private readonly Mock<ICancelableDelayedJob> _periodicJob = new Mock<ICancelableDelayedJob>();
        private readonly Mock<IConfigurationLoader> _configurationLoader = new Mock<IConfigurationLoader>();
        private readonly LicensingStatusProviderWithCaching _provider;
        private Action _periodicReload;
        private int _notifications;

        public LicensingStatusProviderWithCachingTests()
        {
            var subsetUpdatedEventSource = new Mock<IAfterSubsetUpdatedEventSource>();
            subsetUpdatedEventSource.Setup(source => source.SubscribeToSubsetUpdatedEvent(It.IsAny<Type>(), It.IsAny<Action>()))
                .Callback<Type, Action>((subsetType, handler) => _subsetUpdatedHandlers[subsetType] = handler);
            var delayedJobExecuter = new Mock<IDelayedJobExecuter>();
            // This setup matches only a five-minute period, the same TimeSpan passed to the
            // provider below; any other period would leave _periodicReload null.
            delayedJobExecuter.Setup(executer => executer.StartPeriodicJob(TimeSpan.FromMinutes(5), It.IsAny<Action>()))
                .Callback<TimeSpan, Action>((period, job) => _periodicReload = job)
                .Returns(_periodicJob.Object);
            var jobExecuter = new Mock<IJobExecuter>();
            // Jobs run at once on the calling thread, so a reload and its notification finish
            // before the handler call returns.
            jobExecuter.Setup(executer => executer.Add(It.IsAny<Action>())).Callback<Action>(job => job());
            var eventManager = new LicensingStatusChangedEventManager();
            eventManager.LicensingStatusChanged += () => _notifications++;
            // Returns with a lambda builds a fresh status per call, which is what makes reloads
            // detectable by reference.
            _wrapped.Setup(provider => provider.GetLicensingStatusInfo()).Returns(() => Status(InvalidityReason.LicenseIsValid));

            _provider = new LicensingStatusProviderWithCaching(
                _wrapped.Object,
                eventManager,
                subsetUpdatedEventSource.Object,
                new[] { typeof(IInstallationIdentitySubset) },
                delayedJobExecuter.Object,
                Mock.Of<IComponentLogger<LicensingEventType>>(),
                _configurationLoader.Object,
                TimeSpan.FromMinutes(5),
                jobExecuter.Object);
        }

        [Fact]
        public void StatusIsCachedUntilAWatchedSubsetChangesOrThePeriodicJobRuns()
        {
            var cached = _provider.GetLicensingStatusInfo();
            Assert.Same(cached, _provider.GetLicensingStatusInfo());

            // Fires the handler for the subset type passed in the watched list.
            _subsetUpdatedHandlers[typeof(IInstallationIdentitySubset)]();
            var afterSubsetChange = _provider.GetLicensingStatusInfo();
            // ILicensingDebuggingSettingsSubset is not in that list, yet the test expects a
            // handler for it; without one this dictionary lookup throws KeyNotFoundException.
            _subsetUpdatedHandlers[typeof(ILicensingDebuggingSettingsSubset)]();
            _periodicReload();

            Assert.NotSame(cached, afterSubsetChange);
            Assert.NotSame(afterSubsetChange, _provider.GetLicensingStatusInfo());
            // Four wrapped reads: one for the first answer and one for each of the three reload
            // triggers, which also raise three notifications.
            _wrapped.Verify(provider => provider.GetLicensingStatusInfo(), Times.Exactly(4));
            Assert.Equal(3, _notifications);
        }

        [Fact]
        public void OnlyChangedLicensingDataReloadsTheStatus()
        {
            var data = new List<byte> { 1, 2 };
            _configurationLoader.Setup(loader => loader.Load<ILicensingDataSubset>())
                .Returns(() => Mock.Of<ILicensingDataSubset>(subset => subset.RawData == new List<byte>(data)));

            _subsetUpdatedHandlers[typeof(ILicensingDataSubset)]();
            _subsetUpdatedHandlers[typeof(ILicensingDataSubset)]();
            data.Add(3);
            _subsetUpdatedHandlers[typeof(ILicensingDataSubset)]();

            // The first and third firings carry new bytes; the second repeats the first and must
            // neither reload nor notify.
            Assert.Equal(2, _notifications);
        }

        [Fact]
        public void DisposedProviderAnswersNoLicenseAndCancelsThePeriodicJob()
        {
            _provider.Dispose();
            // A second Dispose must be harmless; the single BlockingCancel below shows it does not
            // cancel again.
            _provider.Dispose();

            // After disposal the shared NoLicense instance is returned without consulting the
            // wrapped provider.
            Assert.Same(LicensingStatusInfo2.NoLicense, _provider.GetLicensingStatusInfo());
            _periodicJob.Verify(job => job.BlockingCancel(), Times.Once());
            _wrapped.Verify(provider => provider.GetLicensingStatusInfo(), Times.Never());
        }
    }
}
