/*
 * Exception for an unexpected enum value; its message names the value and the enum's full type
 * name.
 */
using System;

namespace Enterprise.Common
{
    public sealed class InvalidEnumValueException : InvalidOperationException
    {
        public InvalidEnumValueException(Enum value)
            : base($"Unexpected value '{value}' of enum {value.GetType().FullName}.")
        {
        }
    }
}
