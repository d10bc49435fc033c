/*
 * Tests the bases-status classes. BasesStatus is expected to check consistency once and to re-read
 * its properties only when an update reports consistent bases. The aggregators combine several
 * statuses, and the adapter hands the bases information to licensing. TerminalBaseProperties reads
 * through a read guard. Each test starts from the constructor's defaults: consistent bases, a
 * fixed issue date and one black-list file.
 */
using System;
using System.IO;

using Enterprise.Common.Licensing;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;
using Enterprise.Configuration.Subsets.Updates;
using Enterprise.UpdaterFacade.UpdaterServices;
using Moq;
using Xunit;

namespace Enterprise.Licensing.Tests
{
    public class BasesStatusTests
    {
        /// <summary>
        /// Reference issue date; the assertions compare against it and against it plus some days,
        /// so only its relation to those values matters.
        /// </summary>
        private static readonly DateTime Issued = new DateTime(2026, 12, 1);

        private readonly Mock<IBasesProperties> _properties = new Mock<IBasesProperties>();
        private readonly Mock<ISupportInformationLogger> _logger = new Mock<ISupportInformationLogger>();

        /// <summary>
        /// xUnit creates a new instance for each test, so these defaults apply afresh every time
        /// and a test may override them.
        /// </summary>
        public BasesStatusTests()
        {
            _properties.Setup(properties => properties.CheckConsistency()).Returns(true);
            _properties.Setup(properties => properties.IssueDate).Returns(Issued);
            _properties.Setup(properties => properties.BlackLists).Returns(new[] { "black.lst" });
        }

        [Fact]
        public void BasesStatusIsRememberedAndRefreshedWhenUpdatedConsistent()
        {
            var status = new BasesStatus(_properties.Object, _logger.Object);
            // The second call must not check again: the Verify at the end allows a single
            // CheckConsistency call for the whole test.
            Assert.True(status.AreBasesConsistent());
            Assert.True(status.AreBasesConsistent());
            Assert.Equal(Issued, status.GetIssueDate());
            // Changing the mock after the first read shows whether BasesStatus re-reads; the next
            // assertion expects the old date.
            _properties.Setup(properties => properties.IssueDate).Returns(Issued.AddDays(1));
            _properties.Setup(properties => properties.BlackLists).Returns(new[] { "new.lst" });

            Assert.Equal(Issued, status.GetIssueDate());
            // An inconsistent update sets the flag to false but leaves the cached issue date as it
            // was.
            status.OnBasesUpdated(BasesConsistencyState.Inconsistent);
            Assert.False(status.AreBasesConsistent());
            Assert.Equal(Issued, status.GetIssueDate());
            // Routing the update through BasesStatusWithUpdaterAggregator checks that it forwards
            // the update to the status it wraps. A consistent update sets the flag and re-reads
            // the issue date and black lists.
            new BasesStatusWithUpdaterAggregator(new[] { status }).OnBasesUpdated(BasesConsistencyState.Consistent);

            Assert.True(status.AreBasesConsistent());
            Assert.Equal(Issued.AddDays(1), status.GetIssueDate());
            Assert.Equal(new[] { "new.lst" }, status.GetBlackListFileNames());
            // Consistency after the consistent update comes from the update itself, not from a
            // second check.
            _properties.Verify(properties => properties.CheckConsistency(), Times.Once());
        }

        [Fact]
        public void FailedConsistencyCheckCountsAsInconsistentAndIsLogged()
        {
            _properties.Setup(properties => properties.CheckConsistency()).Throws(new IOException("bases are locked"));
            // A CheckConsistency call that throws is treated as inconsistent, and its message goes
            // to the support logger once. With isBlackListExist false, no black-list names are
            // given, although the properties list one.
            var status = new BasesStatus(_properties.Object, _logger.Object, isBlackListExist: false);

            Assert.False(status.AreBasesConsistent());
            Assert.Empty(status.GetBlackListFileNames());
            _logger.Verify(logger => logger.Log(It.Is<string>(message => message.Contains("bases are locked"))), Times.Once());
        }

        [Fact]
        public void AggregatorTakesTheNewestBasesAndTheNewestBlackLists()
        {
            var updateStatus = Mock.Of<IUpdateStatus>(update =>
                update.IsConsistent == true && update.IssueDate == Issued && update.BlackListFileNames == new[] { "updated.lst" });
            var newest = new Mock<IBasesStatus>();
            newest.Setup(bases => bases.AreBasesConsistent()).Returns(true);
            newest.Setup(bases => bases.GetIssueDate()).Returns(Issued.AddDays(2));
            newest.Setup(bases => bases.GetBlackListFileNames()).Returns(new string[0]);

            // The first member is a holder over an update status dated Issued with updated.lst,
            // and the second is dated two days later with no black lists.
            var aggregator = new BasesStatusAggregator(new[] { new BasesStatusHolder(updateStatus), newest.Object, new BasesStatusStub() });
            var withoutBlackLists = new BasesStatusAggregator(new IBasesStatus[] { new BasesStatusStub() });

            Assert.True(aggregator.AreBasesConsistent());
            // The issue date is the latest among the members, that is, Issued plus two days.
            Assert.Equal(Issued.AddDays(2), aggregator.GetIssueDate());
            // The black lists are the holder's updated.lst, not the empty list of the later-dated
            // member.
            Assert.Equal(new[] { "updated.lst" }, aggregator.GetBlackListFileNames());
            Assert.Empty(withoutBlackLists.GetBlackListFileNames());
            // A holder over an update status with no issue date set gives default(DateTime), which
            // is DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, new BasesStatusHolder(Mock.Of<IUpdateStatus>()).GetIssueDate());
            // The aggregator reads its members on each call, so turning one member inconsistent
            // makes the aggregate inconsistent at once.
            newest.Setup(bases => bases.AreBasesConsistent()).Returns(false);
            Assert.False(aggregator.AreBasesConsistent());
        }

        [Fact]
        public void LicensingEngineGetsTheBasesInformation()
        {
            var basesStatus = new BasesStatus(_properties.Object, _logger.Object);
            // The adapter takes a factory for the bases status and maps the issue date to the
            // release date and the black-list names, unchanged, to paths.
            var basesInfo = new BasesInfoForLicensingProvider(() => basesStatus);

            Assert.True(basesInfo.AreBasesConsistent());
            Assert.Equal(Issued, basesInfo.GetReleaseDate());
            Assert.Equal(new[] { "black.lst" }, basesInfo.GetBlackListFilePaths());
        }

        [Fact]
        public void TerminalBasesPropertiesAreReadUnderTheBasesGuard()
        {
            var guard = new CountingReadGuard();
            var operations = Mock.Of<IBasesOperations>(bases =>
                bases.GetUpdateDate() == Issued && bases.GetBlacklistFiles() == new[] { "black.lst" } && bases.CheckLocalBases() == true);
            // The properties read through the guard, and black-list names are joined to the bases
            // folder; the expected path is built with Path.Combine so that it matches on any
            // platform.
            var properties = new TerminalBaseProperties(guard, operations, "/var/bases");

            Assert.Equal(Issued, properties.IssueDate);
            Assert.Equal(new[] { Path.Combine("/var/bases", "black.lst") }, properties.BlackLists);
            Assert.True(properties.CheckConsistency());
            // Three reads means that each of the three members passes through the guard once.
            Assert.Equal(3, guard.Reads);
        }

        /// <summary>
        /// Runs the function directly and counts the calls; it takes no lock, so it only shows that
        /// the guard is used.
        /// </summary>
        private sealed class CountingReadGuard : IReadWriteGuard
        {
            public int Reads { get; private set; }

            public T ExecuteWithReadAccess<T>(Func<T> function)
            {
                Reads++;
                return function();
            }
        }
    }
}
