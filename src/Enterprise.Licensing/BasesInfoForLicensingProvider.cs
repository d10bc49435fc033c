/*
 * Adapts a bases status source to the licensing interface. The factory is invoked on every call,
 * so each query sees whichever status object it returns at that moment.
 */
using System;
using System.Linq;
using Enterprise.Common.Licensing;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
	public sealed class BasesInfoForLicensingProvider : IBasesInfoForLicensingProvider
	{
		public BasesInfoForLicensingProvider(Func<IBasesStatus> basesStatus)
		{
			_basesStatus = basesStatus;
		}

		public DateTime GetReleaseDate()
		{
			return _basesStatus().GetIssueDate();
		}

		public bool AreBasesConsistent()
		{
			return _basesStatus().AreBasesConsistent();
		}

		public string[] GetBlackListFilePaths()
		{
			// ToArray gives callers their own array of the names.
			return _basesStatus().GetBlackListFileNames().ToArray();
		}

		private readonly Func<IBasesStatus> _basesStatus;
	}
}
