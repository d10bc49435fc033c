/*
 * Pool of T objects: Take lends one, and Return hands it back after use.
 */
namespace Enterprise.Common.Patterns.ObjectsPooling
{
    public interface IObjectsPool<T>
    {
        T Take();

        void Return(T pooledObject);
    }
}
