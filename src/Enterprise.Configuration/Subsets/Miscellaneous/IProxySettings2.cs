/*
 * Empty interface for proxy settings; it declares no members.
 */
namespace Enterprise.Configuration.Subsets.Miscellaneous
{
    public interface IProxySettings2
    {
    }
}
