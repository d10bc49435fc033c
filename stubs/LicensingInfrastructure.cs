// Stand-in for the native licensing infrastructure (Enterprise.AI.Interop.Licensing), which can't be had here: it only keeps the proxy settings it is given.
using Enterprise.Eka.Interfaces;

namespace Enterprise.AI.Interop.Licensing
{
    public sealed class LicensingInfrastructure
    {
        public ProxySettings ProxySettings { get; private set; }

        public void SetProxySettings(ProxySettings proxySettings)
        {
            ProxySettings = proxySettings;
        }
    }
}
