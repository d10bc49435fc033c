/*
 * Licensing debug settings: a debug-mode flag and a date.
 */
using System;

namespace Enterprise.Configuration.Subsets.Licensing
{
    public interface ILicensingDebuggingSettingsSubset
    {
        bool IsDebugModeEnabled { get; }

        DateTime Date { get; }
    }
}
