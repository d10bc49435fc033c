/*
 * Holds a shared no-op Action delegate for placeholder callbacks.
 */
using System;

namespace Enterprise.Common
{
    public static class Actions
    {
        public static readonly Action DoNothing = () => { };
    }
}
