/*
 * Runs a function under read access and returns the function's result.
 */
using System;

namespace Enterprise.Common.Threading
{
    public interface IReadWriteGuard
    {
        T ExecuteWithReadAccess<T>(Func<T> function);
    }
}
