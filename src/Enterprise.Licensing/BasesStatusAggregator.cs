/*
 * Combines several bases statuses into one. It is consistent only if all parts are, which is true
 * for an empty set. Its issue date comes from the newest status, and its blacklist from the newest
 * status that has a non-empty blacklist.
 */
using System.Collections.Generic;
using System.Linq;
using Enterprise.Common.Licensing;

namespace Enterprise.Licensing
{
	public class BasesStatusAggregator : IBasesStatus
	{
		public BasesStatusAggregator(IEnumerable<IBasesStatus> basesStatuses)
		{
			_basesStatuses = basesStatuses;
		}

		public bool AreBasesConsistent() => _basesStatuses.All(bases => bases.AreBasesConsistent());

		public System.DateTime GetIssueDate() => GetNewestBases(_basesStatuses).GetIssueDate();

		public IEnumerable<string> GetBlackListFileNames()
		{
			if (!_basesStatuses.Any(item => item.GetBlackListFileNames().Any()))
			{
				return new List<string>();
			}
			// Example: A, issued earlier with blacklist entries, and B, issued later with none,
			// give A's list, because B is filtered out first.
			return GetNewestBases(_basesStatuses.Where(item => item.GetBlackListFileNames().Any())).GetBlackListFileNames();
		}

		private IBasesStatus GetNewestBases(IEnumerable<IBasesStatus> basesStatuses)
		{
			return basesStatuses.Select(item => new {BasesStatus = item, IssueDate = item.GetIssueDate()})
				.OrderBy(item => item.IssueDate).Last().BasesStatus;
		}

		private readonly IEnumerable<IBasesStatus> _basesStatuses;
	}
}
