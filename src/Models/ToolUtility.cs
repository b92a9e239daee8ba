using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Media;
using PelreNor.Models.Definitions;

namespace PelreNor.Models
{
    /// <summary>
    /// ツールの共通処理
    /// </summary>
    public class ToolUtility
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct CursorPoint
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out CursorPoint point);

        /// <summary>
        /// Compares firmware versions such as "01.02" part by part. Negative when the first is older,
        /// zero when equal, positive when newer; FormatException when either is not a version.
        /// </summary>
        public static int CompareFirmVersion(string firmVersion, string otherFirmVersion)
        {
            return Version.Parse(firmVersion).CompareTo(Version.Parse(otherFirmVersion));
        }

        /// <summary>
        /// Compares tool or file versions such as "1.1.2.1". Negative when the first is older.
        /// </summary>
        public static int CompareToolVersion(string toolVersion, string otherToolVersion)
        {
            return CompareFirmVersion(toolVersion, otherToolVersion);
        }

        /// <summary>Reads the bytes as one big-endian number: 00 00 01 02 is 258.</summary>
        public static int ConvertBytesToInt(byte[] bytes)
        {
            return bytes.Aggregate(0, (value, b) => (value << 8) | b);
        }

        public static string ConvertIntsToString(int[] values)
        {
            return string.Join(", ", values);
        }

        /// <summary>
        /// The mouse cursor in screen pixels, measured from the top left of the content of the
        /// visual's window. It is read from the system, so it moves during drag and drop too.
        /// </summary>
        public static System.Windows.Point GetCurrentCursorPosition(Visual visual)
        {
            GetCursorPos(out CursorPoint cursor);
            var origin = ((Visual)Window.GetWindow(visual).Content).PointToScreen(new System.Windows.Point(0, 0));
            return new System.Windows.Point(cursor.X - origin.X, cursor.Y - origin.Y);
        }

        /// <summary>File name offered when saving a keymap file of one profile or of all four.</summary>
        public static string GetDefaultConfigFilename(bool isCurrentProfile)
        {
            return (isCurrentProfile ? "KeymapProfile_" : "Keymap_") + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + ".json";
        }

        /// <summary>Path of the label art of a key; it names the key, colour, layout, width and shortcut mark.</summary>
        public static string GetKeyImagePath(int usageId, KeyboardColorType keyboardColorType, KeyboardLayoutType keyboardLayoutType, double width, bool isShortCut)
        {
            return string.Format(CultureInfo.InvariantCulture, "pack://application:,,,/Resources/KeyImages/{0}/{1}/{2}/{3}/{4}.png",
                keyboardColorType, keyboardLayoutType, isShortCut ? "ShortCut" : "Normal", width, usageId);
        }

        /// <summary>Japan when the language is Japanese: of the current UI culture, or else of the system.</summary>
        public static SystemLocaleEnum GetSystemLocale(bool isCurrentUICulture)
        {
            var culture = isCurrentUICulture ? CultureInfo.CurrentUICulture : CultureInfo.InstalledUICulture;
            return culture.TwoLetterISOLanguageName == "ja" ? SystemLocaleEnum.Japan : SystemLocaleEnum.OtherCountries;
        }

        /// <summary>Display scale of the system: 1.0 at 96 dpi, 1.5 at 144 dpi.</summary>
        public static double GetSystemScale()
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return graphics.DpiX / 96.0;
            }
        }

        public static string GetToolVersion()
        {
            return typeof(ToolUtility).Assembly.GetName().Version.ToString();
        }

        /// <summary>True for a file right in the root folder of the drive Windows is on, such as C:\a.json.</summary>
        public static bool IsPathDirectlyOnSystemDrive(string path)
        {
            var systemRoot = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
            return string.Equals(Path.GetDirectoryName(path), systemRoot, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>True when the pointing stick tap and the four gesture pad switches are the same.</summary>
        public static bool IsSameCheckBoxState(KeyboardData keyboardData, KeyboardData otherKeyboardData)
        {
            return keyboardData.PointingStickTap == otherKeyboardData.PointingStickTap
                && keyboardData.GesturePad.SequenceEqual(otherKeyboardData.GesturePad);
        }

        /// <summary>True when all four layers hold the same codes.</summary>
        public static bool IsSameKeymap(ProfileData profileData, ProfileData otherProfileData)
        {
            return profileData.Normal.SequenceEqual(otherProfileData.Normal)
                && profileData.WithFn1.SequenceEqual(otherProfileData.WithFn1)
                && profileData.WithFn2.SequenceEqual(otherProfileData.WithFn2)
                && profileData.WithFn3.SequenceEqual(otherProfileData.WithFn3);
        }

        /// <summary>Layer of the assign-key palette after one of its Fn tabs (0 to 3) was chosen.</summary>
        public static FnMode ReverseAssignFnMode(int fnUsageId, FnMode currentFnMode, int selectedFnKeyNo)
        {
            return ReverseFnMode(fnUsageId, currentFnMode, selectedFnKeyNo);
        }

        /// <summary>
        /// Layer shown after the Fn key with usage id 0x5101, 0x5102 or 0x5103 was chosen: its own
        /// layer when the chosen Fn tab (0 is the normal layer) is that key's, else the normal layer.
        /// </summary>
        public static FnMode ReverseFnMode(int fnUsageId, FnMode currentFnMode, int selectedFnKeyNo)
        {
            var fnMode = (FnMode)(fnUsageId - 0x5100);
            return selectedFnKeyNo == (int)fnMode ? fnMode : FnMode.Normal;
        }

        /// <summary>
        /// The modifiers of a shortcut code (flags times 256 plus the usage id; Ctrl 1, Shift 2,
        /// Alt 4, GUI 8, right-hand 16) as the start of its tooltip: 0x304 gives "Ctrl + Shift + ".
        /// </summary>
        public static string ShortCutTooltipResult(int shortCutUsageId)
        {
            var flags = shortCutUsageId >> 8;
            var names = new[] { "Ctrl", "Shift", "Alt", "GUI" }.Where((name, bit) => (flags & (1 << bit)) != 0).ToList();
            if (names.Count == 0)
            {
                return "";
            }
            return ((flags & 16) != 0 ? "Right " : "") + string.Join(" + ", names) + " + ";
        }

        /// <summary>Passes the text through Shift_JIS into UTF-8, as the log file is written in UTF-8.</summary>
        public static string SjisToUtf8(string text)
        {
            var shiftJis = Encoding.GetEncoding(932);
            return Encoding.UTF8.GetString(Encoding.Convert(shiftJis, Encoding.UTF8, shiftJis.GetBytes(text)));
        }

        public bool CheckPrefix(byte[] prefix, byte[] data)
        {
            return prefix != null && data != null && prefix.SequenceEqual(data);
        }

        /// <summary>True when any layer of the profile holds the usage id.</summary>
        public bool ContainsUsageId(ProfileData profileData, int usageId)
        {
            return new[] { profileData.Normal, profileData.WithFn1, profileData.WithFn2, profileData.WithFn3 }.Any(layer => layer.Contains(usageId));
        }

        /// <summary>
        /// Tooltip of an assign key whose label needs explaining, or "" for the others. The English
        /// layout reads the conversion keys as Meta keys.
        /// </summary>
        public string GetDescriptionForTooltip(int usageId, KeyboardLayoutType keyboardLayoutType, double width)
        {
            var name = "ToolUtility_TooltipDescription_" + usageId;
            var description = keyboardLayoutType == KeyboardLayoutType.English ? Properties.Resources.ResourceManager.GetString(name + "_Meta") : null;
            return description ?? Properties.Resources.ResourceManager.GetString(name) ?? "";
        }
    }
}
