/*
 * Runs a function and sends any exception to a handler that supplies the result. Critical runtime
 * failures (out-of-memory, stack overflow, access violation and thread abort) fail the filter and
 * propagate unchanged.
 */
using System;
using System.Threading;

namespace Enterprise.Common
{
    public static class ExceptionHandling
    {
        public static T CriticalExceptionSafeHandle<T>(Func<T> function, Func<Exception, T> handleException)
        {
            try
            {
                return function();
            }
            catch (Exception exception) when (!IsCritical(exception))
            {
                return handleException(exception);
            }
        }

        private static bool IsCritical(Exception exception)
        {
            return exception is OutOfMemoryException
                || exception is StackOverflowException
                || exception is AccessViolationException
                || exception is ThreadAbortException;
        }
    }
}
