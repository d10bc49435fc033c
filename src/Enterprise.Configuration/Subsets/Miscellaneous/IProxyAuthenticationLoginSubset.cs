/*
 * Empty interface naming the proxy authentication login subset.
 */
namespace Enterprise.Configuration.Subsets.Miscellaneous
{
    public interface IProxyAuthenticationLoginSubset
    {
    }
}
