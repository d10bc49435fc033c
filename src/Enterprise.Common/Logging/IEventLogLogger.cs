/*
 * Writes one event-log entry with its text, severity, category and numeric id.
 */
namespace Enterprise.Common.Logging
{
    public interface IEventLogLogger
    {
        void Write(string text, EventSeverity severity, string category, uint eventId);
    }
}
