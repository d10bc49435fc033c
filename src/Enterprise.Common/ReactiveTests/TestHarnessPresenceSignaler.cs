/*
 * Process-wide flag that enables licensing test behaviour; only code inside its own assembly can
 * set it.
 */
namespace Enterprise.Common.ReactiveTests
{
    public static class TestHarnessPresenceSignaler
    {
        public static bool IsLicensingTestsEnabled { get; internal set; }
    }
}
