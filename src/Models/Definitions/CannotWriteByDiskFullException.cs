using System;

namespace PelreNor.Models.Definitions
{
    /// <summary>
    /// A file could not be written because the disk is full.
    /// </summary>
    public class CannotWriteByDiskFullException : Exception
    {
        public CannotWriteByDiskFullException(string message, Exception inner) : base(message, inner)
        { }
    }
}
