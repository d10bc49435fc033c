/*
 * Tests LicensingProviderAdapterForPool, which runs each ILicensingProvider call on an object
 * taken from a pool. The object must go back to the pool after every call. A call that runs past
 * the timeout gives a ConnectionTimeout result and one support-log entry. While the service is
 * shutting down, the adapter answers with defaults without touching the pool.
 */
using System;
using System.Threading;

using Enterprise.Common.Licensing;
using Enterprise.Common.Logging;
using Enterprise.Common.Patterns.ObjectsPooling;
using Enterprise.Common.Services.ServiceProcessManagement;
using Enterprise.Licensing.Adapters;
using Moq;
using Xunit;

using static Enterprise.Licensing.Tests.LicensingStatuses;

namespace Enterprise.Licensing.Tests
{
    public class LicensingProviderAdapterForPoolTests
    {
        private readonly Mock<IObjectsPool<ILicensingProvider>> _pool = new Mock<IObjectsPool<ILicensingProvider>>();
        private readonly Mock<ILicensingProvider> _pooled = new Mock<ILicensingProvider>();
        private readonly Mock<IOutprocControllerStateProvider> _service = new Mock<IOutprocControllerStateProvider>();
        private readonly Mock<ISupportInformationLogger> _logger = new Mock<ISupportInformationLogger>();
        private readonly LicensingProviderAdapterForPool<ILicensingProvider> _adapter;

        public LicensingProviderAdapterForPoolTests()
        {
            // Every Take gives the same mock, so the number of Return calls can be checked against
            // it.
            _pool.Setup(pool => pool.Take()).Returns(_pooled.Object);
            // The last argument is the call timeout; one second keeps the timed-out test short.
            _adapter = new LicensingProviderAdapterForPool<ILicensingProvider>(
                _pool.Object, _service.Object, _logger.Object, TimeSpan.FromSeconds(1));
        }

        [Fact]
        public void CallsAPooledProviderAndGivesItBack()
        {
            var result = Result();
            _pooled.Setup(provider => provider.ApplyActivationCode("code")).Returns(result);

            Assert.Same(result, _adapter.ApplyActivationCode("code"));
            _adapter.RemoveAdditionalKey();

            _pooled.Verify(provider => provider.RemoveAdditionalKey(), Times.Once());
            // Two calls mean two Returns: the object goes back after each call, including the one
            // with no result.
            _pool.Verify(pool => pool.Return(_pooled.Object), Times.Exactly(2));
        }

        [Fact]
        public void TimedOutCallGivesTheConnectionTimeoutDefault()
        {
            // Keeps the pooled RefreshTicket blocked past the one-second timeout until the test
            // sets the event.
            var engineAnswers = new ManualResetEventSlim();
            _pooled.Setup(provider => provider.RefreshTicket()).Returns(() =>
            {
                engineAnswers.Wait();
                return Result(LicenseOperationStatus.Success);
            });

            // The adapter returns after the timeout while the pooled call is still waiting; Set
            // then lets that call finish so that it does not stay blocked.
            var result = _adapter.RefreshTicket();
            engineAnswers.Set();

            // The late Success is ignored: both the status and the status code read
            // ConnectionTimeout.
            Assert.Equal(LicenseOperationStatus.ConnectionTimeout, result.Status);
            Assert.Equal(LicenseOperationStatusCode.ConnectionTimeout, result.StatusCode);
            _logger.Verify(logger => logger.Log(It.IsAny<string>()), Times.Once());
        }

        [Fact]
        public void ShuttingDownServiceGivesDefaultsWithoutTakingFromThePool()
        {
            _service.Setup(service => service.IsShuttingDown).Returns(true);

            // The status falls back to the LicensingStatusInfo2.NoLicense instance itself.
            Assert.Same(LicensingStatusInfo2.NoLicense, _adapter.GetLicensingStatusInfo());
            var applicability = _adapter.CheckLicenseApplicability(new LicenseObjectToCheck());

            Assert.False(applicability.IsLicenseApplicable);
            // Applicability defaults to not applicable with a ConnectionTimeout result, and Take
            // is never called.
            Assert.Equal(LicenseOperationStatus.ConnectionTimeout, applicability.Result.Status);
            _pool.Verify(pool => pool.Take(), Times.Never());
        }
    }
}
