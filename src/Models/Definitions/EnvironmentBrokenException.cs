using System;

namespace PelreNor.Models.Definitions
{
    /// <summary>
    /// The program's own files are missing or cannot be read.
    /// </summary>
    public class EnvironmentBrokenException : Exception
    {
        public EnvironmentBrokenException(string message) : base(message)
        { }
    }
}
