/*
 * Extends BasesStatusAggregator with update handling. The same BasesStatus sequence feeds the
 * aggregate queries and receives every OnBasesUpdated call, forwarded to each element.
 */
using System.Collections.Generic;
using Enterprise.Common.Collections;
using Enterprise.Common.Licensing;

namespace Enterprise.Licensing
{
	public class BasesStatusWithUpdaterAggregator : BasesStatusAggregator, IBasesStatusUpdater
	{
		public BasesStatusWithUpdaterAggregator(IEnumerable<BasesStatus> basesStatuses)
			: base(basesStatuses)
		{
			_basesStatuses = basesStatuses;
		}

		public void OnBasesUpdated(BasesConsistencyState basesConsistencyState)
		{
			_basesStatuses.ForEach(basesStatus => basesStatus.OnBasesUpdated(basesConsistencyState));
		}

		private readonly IEnumerable<BasesStatus> _basesStatuses;
	}
}
