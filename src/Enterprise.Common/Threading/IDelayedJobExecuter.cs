/*
 * Starts a job that runs once per period and returns a cancelable handle.
 */
using System;

namespace Enterprise.Common.Threading
{
    public interface IDelayedJobExecuter
    {
        ICancelableDelayedJob StartPeriodicJob(TimeSpan period, Action job);
    }
}
