/*
 * Runs callbacks under one private lock, so guarded calls on the same instance never overlap; a
 * nested call on the same thread re-enters the lock.
 */
using System;

namespace Enterprise.Common.Threading
{
    public sealed class SynchronizingGuard
    {
        private readonly object _syncRoot = new object();

        public void ExecuteGuarded(Action action)
        {
            lock (_syncRoot)
            {
                action();
            }
        }

        public T ExecuteGuarded<T>(Func<T> function)
        {
            lock (_syncRoot)
            {
                return function();
            }
        }
    }
}
