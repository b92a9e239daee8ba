using System;

namespace PelreNor.Models.Definitions
{
    /// <summary>
    /// A keymap file was written by a newer version of the tool.
    /// </summary>
    public class NewerVersionException : Exception
    {
        public NewerVersionException()
        { }
    }
}
