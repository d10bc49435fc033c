/*
 * Marker attribute with no members and no declared usage restrictions.
 */
using System;

namespace Enterprise.Common.Threading
{
    public sealed class ConcurrentAttribute : Attribute
    {
    }
}
