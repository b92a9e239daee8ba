using System.Globalization;

namespace PelreNor.Models
{
    /// <summary>
    /// Lengths of strings as the user sees them: a surrogate pair or a base character with its
    /// combining marks counts once.
    /// </summary>
    public static class StringExtensions
    {
        public static int LengthInTextElements(this string text)
        {
            return new StringInfo(text).LengthInTextElements;
        }

        public static bool IsValidLength(this string text, int maxLength)
        {
            return text.LengthInTextElements() <= maxLength;
        }
    }
}
