/*
 * Runs a dispose action at most once across threads, then optionally suppresses the owner's
 * finalizer. IsDisposed becomes true as soon as disposal starts, before the action completes.
 */
using System;
using System.Threading;

namespace Enterprise.Common.Threading
{
    public sealed class DisposedObjectGuard
    {
        private readonly object _owner;
        private readonly bool _suppressOwnerFinalization;
        private int _isDisposed;

        public DisposedObjectGuard(object owner, bool suppressOwnerFinalization)
        {
            _owner = owner;
            _suppressOwnerFinalization = suppressOwnerFinalization;
        }

        public bool IsDisposed => Volatile.Read(ref _isDisposed) == 1;

        public void DisposeOnce(Action dispose)
        {
            // The atomic exchange lets only the first caller see 0 and proceed; if dispose throws,
            // the flag stays set and finalization is not suppressed.
            if (Interlocked.Exchange(ref _isDisposed, 1) == 1)
            {
                return;
            }

            dispose();
            if (_suppressOwnerFinalization)
            {
                GC.SuppressFinalize(_owner);
            }
        }
    }
}
