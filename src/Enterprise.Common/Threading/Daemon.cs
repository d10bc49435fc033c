/*
 * Base for periodic background work. StartJob registers PollIfNecessary with the delayed-job
 * executer at PollPeriod, and each run calls Poll only when ShouldPoll is true. Non-critical
 * failures in ShouldPoll or Poll are logged with the concrete type name instead of escaping.
 */
using System;

using Enterprise.Common.Logging;
using static Enterprise.Common.ExceptionHandling;

namespace Enterprise.Common.Threading
{
    public abstract class Daemon
    {
        private readonly IDelayedJobExecuter _delayedJobExecuter;
        private readonly IComponentLogger _logger;

        protected Daemon(IDelayedJobExecuter delayedJobExecuter, IComponentLogger logger)
        {
            _delayedJobExecuter = delayedJobExecuter;
            _logger = logger;
        }

        protected abstract TimeSpan PollPeriod { get; }

        protected virtual bool ShouldPoll => true;

        protected abstract void Poll();

        protected void StartJob()
        {
            // PollPeriod is read once here, so later changes to its value do not affect the
            // running job.
            _delayedJobExecuter.StartPeriodicJob(PollPeriod, PollIfNecessary);
        }

        private void PollIfNecessary()
        {
            CriticalExceptionSafeHandle(
                () =>
                {
                    if (ShouldPoll)
                    {
                        Poll();
                    }

                    return true;
                },
                exception =>
                {
                    _logger.WriteInformation($"{GetType().Name} failed to poll: {exception}");
                    return false;
                });
        }
    }
}
