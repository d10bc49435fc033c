/*
 * Returns the entry assembly's version, or this library's assembly version when there is no entry
 * assembly.
 */
using System.Reflection;

namespace Enterprise.Common.Helpers
{
    public static class AssemblyHelper
    {
        public static string GetProductVersion()
        {
            var productAssembly = Assembly.GetEntryAssembly() ?? typeof(AssemblyHelper).Assembly;
            return productAssembly.GetName().Version.ToString();
        }
    }
}
