/*
 * Snapshots an update status at construction, so later changes to the IUpdateStatus are not
 * reflected.
 */
using System;
using System.Collections.Generic;
using Enterprise.Common.Licensing;
using Enterprise.Configuration.Subsets.Updates;

namespace Enterprise.Licensing
{
	public sealed class BasesStatusHolder : IBasesStatus
	{
		public BasesStatusHolder(IUpdateStatus updateStatus)
		{
			_areBasesConsistent = updateStatus.IsConsistent;
			// A missing issue date becomes DateTime.MinValue, so in BasesStatusAggregator this
			// holder is the newest only when no other status has a later date.
			_basesIssueDate = updateStatus.IssueDate ?? DateTime.MinValue;
			_blacklistFileNames = updateStatus.BlackListFileNames;
		}

		public bool AreBasesConsistent()
		{
			return _areBasesConsistent;
		}

		public DateTime GetIssueDate()
		{
			return _basesIssueDate;
		}

		public IEnumerable<string> GetBlackListFileNames()
		{
			return _blacklistFileNames;
		}

		private readonly bool _areBasesConsistent;
		private readonly DateTime _basesIssueDate;
		private readonly IEnumerable<string> _blacklistFileNames;
	}
}
