/*
 * Loads the configuration subset that the type argument T names.
 */
namespace Enterprise.Configuration
{
    public interface IConfigurationLoader
    {
        T Load<T>();
    }
}
