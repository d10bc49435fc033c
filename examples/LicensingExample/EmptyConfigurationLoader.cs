/*
 * Refuses every configuration request: Load throws InvalidOperationException naming the requested
 * type.
 */
using System;

using Enterprise.Configuration;

namespace LicensingExample
{
    public sealed class EmptyConfigurationLoader : IConfigurationLoader
    {
        public T Load<T>()
        {
            throw new InvalidOperationException($"The example has no configuration subset {typeof(T).Name}.");
        }
    }
}
