/*
 * Two severity levels for event-log entries: Information and Warning.
 */
namespace Enterprise.Common.Logging
{
    public enum EventSeverity
    {
        Information,
        Warning,
    }
}
