/*
 * Checks that ActiveOnRequestLicensingProvider builds a fresh licensing container for each
 * request, runs the call on that container's provider and disposes of the provider afterwards.
 */
using System;
using System.Collections.Generic;

using Enterprise.Common.Licensing;
using Enterprise.Common.Logging;
using Moq;
using Xunit;

namespace Enterprise.Licensing.Tests
{
    public class ActiveOnRequestLicensingProviderTests
    {
        [Fact]
        public void EachRequestGetsANewLicensingContainerDisposedAfterIt()
        {
            var created = new List<Mock<ILicensingProvider>>();
            // The factory receives a content manager, and each container it builds registers a new
            // mock, so created records one provider per container.
            var provider = new ActiveOnRequestLicensingProvider(Mock.Of<IComponentLogger>(), contentManager =>
            {
                var licensingProvider = contentManager.Register(() =>
                {
                    var shortLived = new Mock<ILicensingProvider>();
                    // As<IDisposable> must come before .Object is read, so that the mock also
                    // implements IDisposable and its disposal can be verified.
                    shortLived.As<IDisposable>();
                    created.Add(shortLived);
                    return shortLived.Object;
                });
                return Mock.Of<ILicensingManagementContainer>(container => container.LicensingProvider == licensingProvider);
            });

            provider.RemoveActiveKey();
            provider.GetLicensingStatusInfo();

            // Two calls need two containers; each provider must be disposed of once and must
            // receive only its own call.
            Assert.Equal(2, created.Count);
            created.ForEach(shortLived => shortLived.As<IDisposable>().Verify(disposable => disposable.Dispose(), Times.Once()));
            created[0].Verify(operation => operation.RemoveActiveKey(), Times.Once());
            created[1].Verify(operation => operation.GetLicensingStatusInfo(), Times.Once());
        }
    }
}
