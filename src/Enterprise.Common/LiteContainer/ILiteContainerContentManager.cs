/*
 * Registration contract: the caller hands over a factory and gets back an accessor delegate.
 */
using System;

namespace Enterprise.Common.LiteContainer
{
    public interface ILiteContainerContentManager
    {
        Func<T> Register<T>(Func<T> create) where T : class;
    }
}
