/*
 * Exception type that carries only a message, passed unchanged to Exception.
 */
using System;

internal class LookupException : Exception
{
    public LookupException(string message)
        : base(message)
    {
    }
}
