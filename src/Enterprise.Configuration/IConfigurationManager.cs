/*
 * Extends configuration loading with saving a subset back.
 */
namespace Enterprise.Configuration
{
    public interface IConfigurationManager : IConfigurationLoader
    {
        void Save<T>(T subset);
    }
}
