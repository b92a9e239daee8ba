using System.Collections.Generic;

namespace PelreNor.Models
{
    /// <summary>
    /// 定数定義
    /// </summary>
    public static class ConstDefinition
    {
        /// <summary>Length of a report on the keyboard's keymap interface, report id included.</summary>
        public const int BufferSizeUSB = 32;

        /// <summary>Length of a report on the bootloader interface, report id included.</summary>
        public const int BufferSizeFirmware = 64;

        /// <summary>SaveType of a keymap file holding all four profiles.</summary>
        public const string ConfigFileSaveType_All = "All";

        /// <summary>SaveType of a keymap file holding one profile.</summary>
        public const string ConfigFileSaveType_Single = "Single";

        /// <summary>Newest keymap file version this tool reads and the one it writes.</summary>
        public const string SettingFileVersion = "1.1.0.0";

        /// <summary>Type numbers of the supported keyboards.</summary>
        public static readonly List<string> TypeNumbers = new List<string> { "PD-ID100B", "PD-ID120B" };

        /// <summary>First four bytes of a firmware image.</summary>
        public static readonly byte[] FWPrefixData = { 0x50, 0x4E, 0x46, 0x57 };

        /// <summary>Gesture pad settings on return to initial: on, two reserved bytes, speed.</summary>
        public static readonly byte[] GesturePadInitialData = { 0x01, 0x00, 0x00, 0x02 };

        /// <summary>Pointing stick settings on return to initial, written from byte 3 of the report: speed, on, reserved, acceleration, tap off.</summary>
        public static readonly byte[] PointingStickInitialData = { 0x05, 0x01, 0x00, 0x05, 0x00 };

        /// <summary>Longest file path, in text elements, that keymap and firmware files may have.</summary>
        public const int MaxLength_FilePath = 259;

        /// <summary>Usage ids that no slide key may take: the Fn keys and the modifiers.</summary>
        public static readonly List<int> TouchPadForbiddenUsageId = new List<int> { 0x5101, 0x5102, 0x5103, 0xE0, 0xE1, 0xE2, 0xE3, 0xE4, 0xE5, 0xE6, 0xE7 };

        /// <summary>Key number of the left Alt key of the English layout.</summary>
        public const int KeyNumber_EnglishLayout_LeftAlt = 62;

        /// <summary>Key number of the Enter key of the Japanese layout.</summary>
        public const int KeyNumber_JapaneseLayout_Enter = 44;

        /// <summary>Key numbers of the pointing stick's mouse buttons.</summary>
        public static readonly List<int> MouseKey = new List<int> { 79, 80, 81 };

        /// <summary>Key numbers of the gesture pads' slide keys.</summary>
        public static readonly List<int> SlideKey = new List<int> { 86, 87, 101, 102, 108, 109, 116, 117 };

        /// <summary>Usage ids of 0x100 and above that are device functions (Fn keys, mouse buttons), not shortcuts.</summary>
        public static readonly List<int> deviceUsageId = new List<int> { 0x5101, 0x5102, 0x5103, 0x5201, 0x5202, 0x5203 };

        /// <summary>Names of the base keys of shortcuts on the English layout, by usage id.</summary>
        public static readonly Dictionary<int, string> EnglishShortCutKeyTip = ShortCutKeyTip(
            "-", "=", "[", "]", "\\", "#", ";", "'", "`", ",", ".", "/");

        /// <summary>Names of the base keys of shortcuts on the Japanese layout, by usage id.</summary>
        public static readonly Dictionary<int, string> JapaneseShortCutKeyTip = ShortCutKeyTip(
            "-", "^", "@", "[", "\\", "]", ";", ":", "Hankaku/Zenkaku", ",", ".", "/");

        /// <summary>The art is missing: every image is the one blank placeholder.</summary>
        public const string BlankImage = "pack://application:,,,/Resources/Images/Blank.png";

        public const string UrlForAlertIcon = BlankImage;
        public const string UrlForAlertYellowIcon = BlankImage;
        public const string UrlForMouseCursorBlack = BlankImage;
        public const string UrlForMouseCursorSnow = BlankImage;
        public const string UrlForShortCutIcon_BlackBackground = BlankImage;
        public const string UrlForShortCutIcon_WhiteBackground = BlankImage;
        public const string UrlForWriteToSYROVOButtonActive = BlankImage;
        public const string UrlForWriteToSYROVOButtonInactive = BlankImage;

        /// <summary>
        /// Letters, digits, named keys and F1 to F12, plus the twelve symbol keys from usage id 0x2D
        /// to 0x38 as the layout prints them.
        /// </summary>
        private static Dictionary<int, string> ShortCutKeyTip(params string[] symbols)
        {
            var tips = new Dictionary<int, string>
            {
                [0x28] = "Enter", [0x29] = "Esc", [0x2A] = "Backspace", [0x2B] = "Tab", [0x2C] = "Space",
                [0x49] = "Insert", [0x4A] = "Home", [0x4B] = "PageUp", [0x4C] = "Delete", [0x4D] = "End",
                [0x4E] = "PageDown", [0x4F] = "Right", [0x50] = "Left", [0x51] = "Down", [0x52] = "Up",
            };
            for (int i = 0; i < 26; i++)
            {
                tips[0x04 + i] = ((char)('A' + i)).ToString();
            }
            for (int i = 0; i < 10; i++)
            {
                tips[0x1E + i] = ((i + 1) % 10).ToString();
            }
            for (int i = 0; i < 12; i++)
            {
                tips[0x3A + i] = "F" + (i + 1);
                tips[0x2D + i] = symbols[i];
            }
            return tips;
        }
    }
}
