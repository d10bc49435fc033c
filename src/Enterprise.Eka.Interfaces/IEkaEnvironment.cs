/*
 * Expands a named environment variable; the result tells whether expansion succeeded.
 */
namespace Enterprise.Eka.Interfaces
{
    public interface IEkaEnvironment
    {
        bool ExpandEnvironmentVariable(string variableName, out string result);
    }
}
