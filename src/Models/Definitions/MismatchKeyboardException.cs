/*
 * Exception that can carry a keyboard layout, a DIP switch array and a flag that marks a layout
 * mismatch. Only the three-argument constructor sets these, and it passes no message to the base
 * exception.
 */
using PelreNor.Models.Definitions;
using System;

namespace PelreNor.Models.Definitions
{
    public class MismatchKeyboardException : Exception
    {
        public KeyboardLayoutType keyboardLayoutType;

        /// <summary>
        /// Starts as six false flags, so the parameterless and message constructors still leave a
        /// non-null array.
        /// </summary>
        public bool[] dipSwitch = new bool[6];

        public bool IsMismatchKeyboardLayout = false;

        public MismatchKeyboardException()
        { }

        /// <summary>
        /// Stores the caller's array reference in place of the default six-entry array, with no
        /// length check.
        /// </summary>
        public MismatchKeyboardException(KeyboardLayoutType keyboardLayoutType, bool[] dipSwitch, bool isMismatchKeyboardLayout)
        {
            this.keyboardLayoutType = keyboardLayoutType;
            this.dipSwitch = dipSwitch;
            this.IsMismatchKeyboardLayout = isMismatchKeyboardLayout;
        }

        public MismatchKeyboardException(string message) : base(message)
        { }

        public MismatchKeyboardException(string message, Exception inner) : base(message, inner)
        { }

    }
}
