/*
 * Empty sealed class for proxy settings; it declares no members.
 */
namespace Enterprise.Eka.Interfaces
{
    public sealed class ProxySettings
    {
    }
}
