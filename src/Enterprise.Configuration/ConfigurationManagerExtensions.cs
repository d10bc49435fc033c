/*
 * Load, modify and save round trip for a configuration subset; if modify throws, nothing is saved.
 */
using System;

namespace Enterprise.Configuration
{
    public static class ConfigurationManagerExtensions
    {
        public static void Modify<T>(this IConfigurationManager configurationManager, Action<T> modify)
        {
            var subset = configurationManager.Load<T>();
            modify(subset);
            configurationManager.Save(subset);
        }
    }
}
