/*
 * Fixed bases status: always consistent, issued at DateTime.MinValue and with no blacklist file
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Common.Licensing;

namespace Enterprise.Licensing
{
	public sealed class BasesStatusStub : IBasesStatus
	{
		public bool AreBasesConsistent()
		{
			return true;
		}

		public DateTime GetIssueDate()
		{
			return DateTime.MinValue;
		}

		public IEnumerable<string> GetBlackListFileNames()
		{
			return Enumerable.Empty<string>();
		}
	}
}
