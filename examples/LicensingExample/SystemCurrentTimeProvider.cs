/*
 * Supplies the current time straight from the system clock as a UTC DateTime.
 */
using System;

using Enterprise.Common;

namespace LicensingExample
{
    public sealed class SystemCurrentTimeProvider : ICurrentTimeProvider
    {
        public DateTime GetCurrentUtcTime()
        {
            return DateTime.UtcNow;
        }
    }
}
