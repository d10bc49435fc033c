/*
 * Checks that LicensingProvider passes each licensing operation to the mocked ILicensingPdkFacade
 * engine and hands back the engine's own result objects. It also checks two engine answers the
 * provider reshapes. A status with corrupted bases becomes one with no invalidity reason but a
 * failed licensing data check. An applicability refusal caused by corrupted databases becomes an
 * applicable result. xUnit builds a new class instance per test, so each test gets its own engine
 * mock and the provider the constructor wraps around it.
 */
using Enterprise.Common.Licensing;
using Enterprise.Eka.Interfaces.Licensing;
using Moq;
using Xunit;

using static Enterprise.Licensing.Tests.LicensingStatuses;

namespace Enterprise.Licensing.Tests
{
    public class LicensingProviderTests
    {
        private readonly Mock<ILicensingPdkFacade> _engine = new Mock<ILicensingPdkFacade>();
        private readonly LicensingProvider _provider;

        public LicensingProviderTests()
        {
            _provider = new LicensingProvider(_engine.Object);
        }

        [Fact]
        public void HandsEachOperationToTheLicensingEngine()
        {
            var key = new byte[] { 1, 2 };
            var status = Status(InvalidityReason.LicenseIsValid);
            // Four separate result objects let Assert.Same tell which engine call each provider
            // method returned.
            var results = new[] { Result(), Result(), Result(), Result() };
            _engine.Setup(engine => engine.GetLicensingStatusInfo2()).Returns(status);
            // The provider's "additional" key operations map to the engine's "reserve" key calls,
            // here and in the revoke checks below.
            _engine.Setup(engine => engine.InstallActiveKey(key)).Returns(results[0]);
            _engine.Setup(engine => engine.InstallReserveKey(key)).Returns(results[1]);
            _engine.Setup(engine => engine.Activate("code")).Returns(results[2]);
            _engine.Setup(engine => engine.RefreshTicket()).Returns(results[3]);

            Assert.Same(status, _provider.GetLicensingStatusInfo());
            Assert.Same(results[0], _provider.ChangeActiveKey(key));
            Assert.Same(results[1], _provider.ChangeAdditionalKey(key));
            Assert.Same(results[2], _provider.ApplyActivationCode("code"));
            Assert.Same(results[3], _provider.RefreshTicket());
            // These three calls return nothing to compare, so they are checked only through the
            // engine calls counted below.
            _provider.RefreshDataStorage();
            _provider.RemoveActiveKey();
            _provider.RemoveAdditionalKey();

            // Exactly two status reads: one comes from GetLicensingStatusInfo, so the other must
            // come from one of the three void operations above, the only other calls made.
            _engine.Verify(engine => engine.GetLicensingStatusInfo2(), Times.Exactly(2));
            _engine.Verify(engine => engine.RevokeActiveKey(), Times.Once());
            _engine.Verify(engine => engine.RevokeReserveKey(), Times.Once());
        }

        [Fact]
        public void CorruptedBasesAreNoInvalidityButFailTheLicensingDataCheck()
        {
            // With areChecksValid false, both check flags of the engine status are false.
            var corrupted = Status(InvalidityReason.BasesCorrupted, areChecksValid: false);
            _engine.Setup(engine => engine.GetLicensingStatusInfo2()).Returns(corrupted);

            var status = _provider.GetLicensingStatusInfo();

            Assert.Equal(InvalidityReason.None, status.InvalidityReason);
            // The applicability flag is expected to come back true although the engine reported
            // false; only the data check keeps the failure.
            Assert.True(status.IsValidLicenseApplicabilityCheckResult);
            Assert.False(status.IsValidLicensingDataCheckResult);
            // The key and expiration date are expected to pass through unchanged from the engine
            // status.
            Assert.Same(corrupted.ActiveKey, status.ActiveKey);
            Assert.Equal(corrupted.LicenseExpirationDate, status.LicenseExpirationDate);
        }

        [Fact]
        public void CorruptedDatabasesKeepALicenceApplicableAndOtherRefusalsStand()
        {
            var objectToCheck = new LicenseObjectToCheck();
            // An Error result whose code is DatabasesCorrupted is the case the provider turns into
            // an applicable licence.
            var corrupted = new LicenseOperationResult(LicenseOperationStatus.Error, LicenseOperationStatusCode.DatabasesCorrupted);
            _engine.Setup(engine => engine.CheckLicenseApplicability2(objectToCheck))
                .Returns(new LicenseApplicabilityCheckResult2(false, corrupted, LicensingStatusInfo2.NoLicense));
            var otherObject = new LicenseObjectToCheck();
            // Result() carries KeyRejected, so this refusal must come back as the very same
            // object, untouched.
            var refused = new LicenseApplicabilityCheckResult2(false, Result(), LicensingStatusInfo2.NoLicense);
            _engine.Setup(engine => engine.CheckLicenseApplicability2(otherObject)).Returns(refused);

            var result = _provider.CheckLicenseApplicability(objectToCheck);

            Assert.True(result.IsLicenseApplicable);
            // The rewritten answer still carries the engine's corrupted operation result.
            Assert.Same(corrupted, result.Result);
            Assert.Same(refused, _provider.CheckLicenseApplicability(otherObject));
        }
    }
}
