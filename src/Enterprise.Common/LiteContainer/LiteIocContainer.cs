/*
 * Lazily creating container. Register wraps each factory in a Lazy and returns a delegate that
 * creates the instance on its first call and reuses it afterwards. After
 * OnProvidersRegistrationIsComplete, any further registration throws. Dispose disposes only the
 * instances that were actually created, in registration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Enterprise.Common.Collections;
using Enterprise.Common.Logging;

namespace Enterprise.Common.LiteContainer
{
    public sealed class LiteIocContainer : ILiteContainerContentManager, IDisposable
    {
        private readonly IComponentLogger _logger;
        private readonly List<Lazy<object>> _instances = new List<Lazy<object>>();
        private bool _isRegistrationComplete;

        public LiteIocContainer(IComponentLogger logger)
        {
            _logger = logger;
        }

        public Func<T> Register<T>(Func<T> create) where T : class
        {
            if (_isRegistrationComplete)
            {
                throw new InvalidOperationException("The registration of providers is complete.");
            }

            // Lazy's default mode is thread-safe, so concurrent first calls run the factory once.
            var instance = new Lazy<object>(() => create());
            _instances.Add(instance);
            return () => (T)instance.Value;
        }

        public void OnProvidersRegistrationIsComplete()
        {
            _isRegistrationComplete = true;
        }

        public void Dispose()
        {
            // Value is read only for instances already created, so disposal never runs the factory
            // of an instance that was never requested.
            var createdInstances = _instances.Where(instance => instance.IsValueCreated).Select(instance => instance.Value).ToList();
            _logger.WriteInformation($"Disposing {createdInstances.Count} created instances of the lite container.");
            createdInstances.OfType<IDisposable>().ForEach(instance => instance.Dispose());
        }
    }
}
