/*
 * Runs calls on pooled objects with a time limit and a fallback value. While the service is
 * shutting down, Execute returns the default at once without touching the pool. Otherwise it takes
 * an object, runs the call on a worker task and waits up to the timeout, returning the default if
 * the call has not finished.
 */
using System;
using System.Threading.Tasks;

using Enterprise.Common.Logging;
using Enterprise.Common.Services.ServiceProcessManagement;

namespace Enterprise.Common.Patterns.ObjectsPooling
{
    public abstract class TolerantToShutdownObjectsPoolAdapterBase<T>
    {
        private readonly IObjectsPool<T> _objectsPool;
        private readonly IOutprocControllerStateProvider _outprocControllerStateProvider;
        private readonly ISupportInformationLogger _logger;

        protected TolerantToShutdownObjectsPoolAdapterBase(
            IObjectsPool<T> objectsPool,
            IOutprocControllerStateProvider outprocControllerStateProvider,
            ISupportInformationLogger logger)
        {
            _objectsPool = objectsPool;
            _outprocControllerStateProvider = outprocControllerStateProvider;
            _logger = logger;
        }

        protected TResult Execute<TResult>(Func<T, TResult> call, TimeSpan timeout, TResult defaultResult)
        {
            if (_outprocControllerStateProvider.IsShuttingDown)
            {
                _logger.Log("The service is shutting down: the pooled call is skipped, the default result is returned.");
                return defaultResult;
            }

            var pooledObject = _objectsPool.Take();
            var callTask = Task.Run(() =>
            {
                try
                {
                    return call(pooledObject);
                }
                finally
                {
                    // Sits in finally on the worker, so the object returns to the pool after
                    // success or an exception, but only once the call actually ends, even after a
                    // timeout.
                    _objectsPool.Return(pooledObject);
                }
            });

            if (Task.WhenAny(callTask, Task.Delay(timeout)).GetAwaiter().GetResult() == callTask)
            {
                // GetResult rethrows an exception raised by the call instead of returning the
                // default.
                return callTask.GetAwaiter().GetResult();
            }

            _logger.Log($"The pooled call outlasted {timeout}: the default result is returned.");
            return defaultResult;
        }

        protected void Execute(Action<T> call, TimeSpan timeout)
        {
            // The action form discards the outcome; the true and false values only satisfy the
            // generic overload.
            Execute(
                pooledObject =>
                {
                    call(pooledObject);
                    return true;
                },
                timeout,
                false);
        }
    }
}
