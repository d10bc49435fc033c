/*
 * Accepts jobs, given as actions, for execution.
 */
using System;

namespace Enterprise.Common.Threading
{
    public interface IJobExecuter
    {
        void Add(Action job);
    }
}
