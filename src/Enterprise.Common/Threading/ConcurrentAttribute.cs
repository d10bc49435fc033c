using System;

namespace Enterprise.Common.Threading
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConcurrentAttribute : Attribute
    {
    }
}
