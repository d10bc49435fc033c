/*
 * Periodically asks the licensing provider to refresh its data storage. Unlike the ticket
 * refresher it does not override ShouldPoll, so the Daemon base class decides whether each period
 * polls.
 */
using System;
using Enterprise.Common.Licensing;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;

namespace Enterprise.Licensing
{
	public sealed class LicensingDataStorageAutoRefresher : Daemon
	{
		public LicensingDataStorageAutoRefresher(
			ILicensingProvider licensingProvider, 
			IDelayedJobExecuter delayedJobExecuter, 
			IComponentLogger logger, 
			TimeSpan pollPeriod) 
			: base(delayedJobExecuter, logger)
		{
			_licensingProvider = licensingProvider;
			_logger = logger;
			PollPeriod = pollPeriod;
			// Called last, after the provider, logger and PollPeriod are assigned.
			StartJob();
		}

		protected override TimeSpan PollPeriod { get; }

		protected override void Poll()
		{
			_logger.WriteInformation("Refreshing licensing data storage.");

			_licensingProvider.RefreshDataStorage();
		}

		private readonly ILicensingProvider _licensingProvider;
		private readonly IComponentLogger _logger;
	}
}
