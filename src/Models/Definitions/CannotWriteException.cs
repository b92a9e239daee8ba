using System;

namespace PelreNor.Models.Definitions
{
    /// <summary>
    /// A file could not be written.
    /// </summary>
    public class CannotWriteException : Exception
    {
        public CannotWriteException(string message, Exception inner) : base(message, inner)
        { }
    }
}
