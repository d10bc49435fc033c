/*
 * Looks up a resource string by its name.
 */
namespace Enterprise.Common.Localizing
{
    public interface IResourceProvider
    {
        string GetString(string name);
    }
}
