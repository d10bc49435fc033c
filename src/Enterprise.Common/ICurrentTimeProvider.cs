/*
 * Abstracts reading the current UTC time so that callers can substitute clocks.
 */
using System;

namespace Enterprise.Common
{
    public interface ICurrentTimeProvider
    {
        DateTime GetCurrentUtcTime();
    }
}
