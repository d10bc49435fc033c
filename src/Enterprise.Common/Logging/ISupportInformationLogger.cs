/*
 * Logs a plain message as support information.
 */
namespace Enterprise.Common.Logging
{
    public interface ISupportInformationLogger
    {
        void Log(string message);
    }
}
