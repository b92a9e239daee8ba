using System;

namespace PelreNor.Models.Definitions
{
    /// <summary>
    /// A keymap file is not in the expected form.
    /// </summary>
    public class InvalidConfigFileException : Exception
    {
        public InvalidConfigFileException()
        { }
    }
}
