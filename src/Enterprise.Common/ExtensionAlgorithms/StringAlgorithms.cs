/*
 * Compares strings ordinally, ignoring case; two null references count as equal.
 */
using System;

namespace Enterprise.Common.ExtensionAlgorithms
{
    public static class StringAlgorithms
    {
        public static bool EqualsIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }
    }
}
