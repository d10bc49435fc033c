/*
 * Writes an informational message on behalf of a component.
 */
namespace Enterprise.Common.Logging
{
    public interface IComponentLogger
    {
        void WriteInformation(string message);
    }
}
