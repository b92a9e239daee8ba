/*
 * Holds the saved tool settings: version strings, keyboard layout and type number, DIP switch and
 * gesture pad flags, a pointing stick button flag, a save type and the keymap. Each field that has
 * an initializer is set on construction, so a new instance holds no null arrays and no null
 * keymap.
 */
using System.ComponentModel;

namespace PelreNor.Models.Definitions
{
    public class ConfigData
    {
        [DefaultValue("1.1.0.0")]
        public string SettingFileVersion = "1.1.0.0";
        [DefaultValue("1.1.2.1")]
        public string ToolVersion = "1.1.2.1";
        [DefaultValue(KeyboardLayoutType.English)]
        public KeyboardLayoutType KeyboardLayout = KeyboardLayoutType.English;
        [DefaultValue("")]
        public string TypeNumber = "";
        /// <summary>
        /// Six entries, one per DIP switch, the same length as the arrays in
        /// UpdateDipSwitchEventEntity and MismatchKeyboardException.
        /// </summary>
        [DefaultValue(null)]
        public bool[] DipSwitch = new bool[6];
        /// <summary>
        /// Four gesture pad flags, all false on a new instance.
        /// </summary>
        [DefaultValue(null)]
        public bool[] GesturePad = new bool[4];
        [DefaultValue(true)]
        public bool PointingStickButton;
        [DefaultValue("")]
        public string SaveType = "";
        [DefaultValue(null)]
        public KeymapData Keymap = new KeymapData();
    }
}
