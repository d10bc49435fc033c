/*
 * Exercises three decorators over a mocked ILicensingProvider. The synchronizing wrapper must let
 * only one call run at a time, even across separate wrapper instances. The additional-status
 * wrapper must read status from a separate ILicensingStatusProvider and forward other operations.
 * The base-management provider must call its persist callback after management operations but not
 * after read-only queries.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Enterprise.Common.Licensing;
using Moq;
using Xunit;

using static Enterprise.Licensing.Tests.LicensingStatuses;

namespace Enterprise.Licensing.Tests
{
    public class LicensingProviderWrappersTests
    {
        private readonly Mock<ILicensingProvider> _wrapped = new Mock<ILicensingProvider>();

        [Fact]
        public void SynchronizingWrapperLetsOneLicensingCallRunAtATime()
        {
            // running counts callbacks in progress and mostRunning keeps the highest count seen,
            // so any overlap would push it above 1.
            var running = 0;
            var mostRunning = 0;
            _wrapped.Setup(provider => provider.RefreshDataStorage()).Callback(() =>
            {
                mostRunning = Math.Max(mostRunning, Interlocked.Increment(ref running));
                // The sleep keeps each call inside the callback long enough for a concurrent call
                // to be observed if the lock let one through.
                Thread.Sleep(30);
                Interlocked.Decrement(ref running);
            });
            // Two distinct wrappers over one provider; expecting a peak of 1 means the exclusion
            // must hold across instances, not just within one.
            var wrappers = new[]
            {
                new LicensingProviderSynchronizingWrapper(_wrapped.Object),
                new LicensingProviderSynchronizingWrapper(_wrapped.Object),
            };

            // Six calls, up to three at once, alternating between the two wrappers by call index.
            Parallel.For(0, 6, new ParallelOptions { MaxDegreeOfParallelism = 3 }, call => wrappers[call % 2].RefreshDataStorage());

            Assert.Equal(1, mostRunning);
            _wrapped.Verify(provider => provider.RefreshDataStorage(), Times.Exactly(6));
        }

        [Fact]
        public void AdditionalStatusProviderWrapperReadsStatusFromTheReadOnlyProvider()
        {
            var status = Status(InvalidityReason.LicenseIsValid);
            var key = new byte[] { 7 };
            var result = Result();
            _wrapped.Setup(provider => provider.ChangeActiveKey(key)).Returns(result);
            var wrapper = new LicensingProviderWithAdditionalStatusProviderWrapper(
                _wrapped.Object,
                Mock.Of<ILicensingStatusProvider>(provider => provider.GetLicensingStatusInfo() == status));

            Assert.Same(status, wrapper.GetLicensingStatusInfo());
            Assert.Same(result, wrapper.ChangeActiveKey(key));
            // The status must come only from the extra status provider; the wrapped one is never
            // asked.
            _wrapped.Verify(provider => provider.GetLicensingStatusInfo(), Times.Never());
        }

        [Fact]
        public void BaseManagementProviderPersistsLicensingDataAfterEachManagementOperation()
        {
            var persisted = 0;
            // Asserting zero inside the wrapped call means persisting must happen after the
            // wrapped operation completes, not before.
            _wrapped.Setup(provider => provider.RemoveActiveKey()).Callback(() => Assert.Equal(0, persisted));
            var provider = new BaseManagementLicensingProvider(_wrapped.Object, () => persisted++);

            provider.RemoveActiveKey();
            provider.ApplyActivationCode("code");
            provider.GetLicensingStatusInfo();
            provider.CheckLicenseApplicability(new LicenseObjectToCheck());

            // Two persists, one each for RemoveActiveKey and ApplyActivationCode; the status and
            // applicability queries persist nothing.
            Assert.Equal(2, persisted);
            _wrapped.Verify(wrapped => wrapped.ApplyActivationCode("code"), Times.Once());
        }
    }
}
