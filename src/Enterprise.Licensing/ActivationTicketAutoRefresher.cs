/*
 * Refreshes the ticket in the background through the Daemon polling loop. Each period ShouldPoll
 * delegates to ActivationTicketRefresher.ShouldRefresh, and Poll refreshes only when that returns
 * true.
 */
using System;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;

namespace Enterprise.Licensing
{
	public sealed class ActivationTicketAutoRefresher : Daemon
	{
		public ActivationTicketAutoRefresher(ActivationTicketRefresher activationTicketRefresher,
			IDelayedJobExecuter delayedJobExecuter,
			IComponentLogger logger,
			TimeSpan pollPeriod)
			: base(delayedJobExecuter, logger)
		{
			_activationTicketRefresher = activationTicketRefresher;
			PollPeriod = pollPeriod;
			// Called last, after the refresher and PollPeriod are assigned.
			StartJob();
		}

		protected override TimeSpan PollPeriod { get; }

		protected override bool ShouldPoll => _activationTicketRefresher.ShouldRefresh();

		protected override void Poll()
		{
			_activationTicketRefresher.RefreshTicket();
		}

		private readonly ActivationTicketRefresher _activationTicketRefresher;
	}
}
