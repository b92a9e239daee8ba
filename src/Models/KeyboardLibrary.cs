using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PelreNor.Models.Definitions;

namespace PelreNor.Models
{
    /// <summary>
    /// What the program knows of each keyboard model: the model table in KeyboardDatalist.json, the
    /// default keymaps in Resources/KeymapDatas and the keys the palettes offer.
    /// </summary>
    public class KeyboardLibrary
    {
        /// <summary>Keypad operators that some keys carry on their Fn1 layer by default.</summary>
        private static readonly int[] KeypadOperators = { 0x54, 0x55, 0x56, 0x57 };

        /// <summary>Symbol keys of the English layout.</summary>
        private static readonly int[] EnglishSymbols = { 0x2D, 0x2E, 0x2F, 0x30, 0x31, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38 };

        /// <summary>Symbol keys of the Japanese layout.</summary>
        private static readonly int[] JapaneseSymbols = { 0x2D, 0x2E, 0x2F, 0x30, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38 };

        /// <summary>Keys of the Japanese layout beside its symbols: Ro and Yen.</summary>
        private static readonly int[] JapaneseExtraSymbols = { 0x87, 0x89 };

        private static Dictionary<string, KeyboardTypeData> keyboardTypeDatas;
        private static readonly Dictionary<string, KeymapData> defaultKeymapDatas = new Dictionary<string, KeymapData>();

        private static Dictionary<string, KeyboardTypeData> KeyboardTypeDatas
        {
            get
            {
                if (keyboardTypeDatas == null)
                {
                    try
                    {
                        keyboardTypeDatas = JsonConvert.DeserializeObject<Dictionary<string, KeyboardTypeData>>(File.ReadAllText("KeyboardDatalist.json"));
                    }
                    catch (IOException)
                    {
                        throw new EnvironmentBrokenException("KeyboardDatalist.json is not found");
                    }
                }
                return keyboardTypeDatas;
            }
        }

        /// <summary>The model's entry; an unknown type number gets an entry of default values.</summary>
        private static KeyboardTypeData Find(string typeNumber)
        {
            return KeyboardTypeDatas.TryGetValue(typeNumber ?? "", out var keyboardTypeData) ? keyboardTypeData : new KeyboardTypeData { typeNumber = typeNumber };
        }

        /// <summary>
        /// Reads the default keymap of the model from the program's resources. The defaults differ by
        /// layout; the DIP switches and the firmware version select no other file.
        /// </summary>
        public KeymapData LoadDefaultKeymapData(string typeNumber, bool[] dipSwitch, string firmVersion)
        {
            var path = "Resources/KeymapDatas/" + (GetKeyboardLayoutType(typeNumber) == KeyboardLayoutType.English ? "English00" : "Japanese0") + ".json";
            try
            {
                using (var stream = new System.Resources.ResourceManager("PelreNor.g", typeof(KeyboardLibrary).Assembly).GetStream(path.ToLowerInvariant()))
                using (var reader = new StreamReader(stream))
                {
                    return JsonConvert.DeserializeObject<KeymapData>(reader.ReadToEnd());
                }
            }
            catch (System.Exception)
            {
                throw new EnvironmentBrokenException(path + " is not found");
            }
        }

        /// <summary>
        /// A copy of the default keymap, read once and then kept; isReloading reads it again.
        /// </summary>
        public KeymapData GetDefaultKeymapData(string typeNumber, bool[] dipSwitch, string firmVersion, bool isReloading)
        {
            var keymapData = new KeymapData();
            KeptDefaultKeymapData(typeNumber, dipSwitch, firmVersion, isReloading).CopyTo(keymapData);
            return keymapData;
        }

        /// <summary>The kept default keymap itself, for reading only.</summary>
        private KeymapData KeptDefaultKeymapData(string typeNumber, bool[] dipSwitch, string firmVersion, bool isReloading)
        {
            var key = GetKeyboardLayoutType(typeNumber).ToString();
            if (isReloading || !defaultKeymapDatas.ContainsKey(key))
            {
                defaultKeymapDatas[key] = LoadDefaultKeymapData(typeNumber, dipSwitch, firmVersion);
            }
            return defaultKeymapDatas[key];
        }

        public KeyboardColorType GetKeyboardColor(string typeNumber)
        {
            return Find(typeNumber).colorType;
        }

        public KeyboardLayoutType GetKeyboardLayoutType(string typeNumber)
        {
            return Find(typeNumber).layoutType;
        }

        public KeyboardSeries GetKeyboardSeries(string typeNumber)
        {
            return Find(typeNumber).series;
        }

        /// <summary>The type number and the layout, such as "PD-ID100B English".</summary>
        public string GetKeyboardName(string typeNumber)
        {
            var keyboardTypeData = Find(typeNumber);
            return keyboardTypeData.typeNumber + " " + Properties.Resources.ResourceManager.GetString("ToolUtility_KeyboardLayoutTypeName_" + keyboardTypeData.layoutTypeName);
        }

        /// <summary>True when the firmware was made for the model's firmware type number.</summary>
        public bool IsInstallableKeyboard(string typeNumber, string appliableKeyboard)
        {
            return Find(typeNumber).firmTypeNumber == appliableKeyboard;
        }

        /// <summary>
        /// A key may hold no code (0), a code of the keyboard page, a shortcut (up to 31 times 256
        /// plus such a code) or a device function.
        /// </summary>
        public bool IsMappableKey(int usageId, string typeNumber, bool[] dipSwitch, string firmVersion)
        {
            return (0 <= usageId && usageId < 0x2000) || ConstDefinition.deviceUsageId.Contains(usageId);
        }

        /// <summary>
        /// The code the Fn1 layer must hold under the key while the key keeps its default code: the
        /// keypad operator it has there by default. -1 when the key has no such code.
        /// </summary>
        public int GetWithFnKeyForSpecialKey(int usageId, int keyNumber, string typeNumber, bool[] dipSwitch)
        {
            var defaultProfileData = KeptDefaultKeymapData(typeNumber, dipSwitch, null, false).Profile1;
            var withFnKey = defaultProfileData.WithFn1[keyNumber];
            return defaultProfileData.Normal[keyNumber] == usageId && KeypadOperators.Contains(withFnKey) ? withFnKey : -1;
        }

        public bool IsSpecialKey(int usageId, int keyNumber, string typeNumber, bool[] dipSwitch)
        {
            return 0 <= GetWithFnKeyForSpecialKey(usageId, keyNumber, typeNumber, dipSwitch);
        }

        /// <summary>Rows of the device palette: the Fn keys and media keys, then the mouse buttons.</summary>
        public int[][] GetDeviceUsageIdList()
        {
            return new[]
            {
                new[] { 0x5101, 0x5102, 0x5103, (int)KeyCodeListJISOther.MediaMute, (int)KeyCodeListJISOther.MediaVolumeDowm, (int)KeyCodeListJISOther.MediaVolumeUp },
                new[] { 0x5201, 0x5202, 0x5203 },
            };
        }

        /// <summary>Rows of the palette of all keys for the English layout.</summary>
        public int[][] GetSortedEnglishUsageIdList()
        {
            return SortedUsageIdList(EnglishSymbols, new[] { 0x65 });
        }

        /// <summary>Rows of the palette of all keys for the Japanese layout.</summary>
        public int[][] GetSortedJapaneseUsageIdList()
        {
            return SortedUsageIdList(JapaneseSymbols.Concat(JapaneseExtraSymbols).ToArray(), new[] { 0x65, 0x88, 0x8A, 0x8B, 0x90, 0x91 });
        }

        /// <summary>Rows of the shortcut palette for the English layout; 0 is a shortcut of modifiers alone.</summary>
        public int[][] GetShortCutEnglishUsageIdList()
        {
            return ShortCutUsageIdList(EnglishSymbols);
        }

        /// <summary>Rows of the shortcut palette for the Japanese layout, with a row of the Japanese keys.</summary>
        public int[][] GetShortCutJapaneseUsageIdList()
        {
            return ShortCutUsageIdList(JapaneseSymbols).Concat(new[] { JapaneseExtraSymbols }).ToArray();
        }

        private static int[] Range(int first, int count)
        {
            return Enumerable.Range(first, count).ToArray();
        }

        private static int[][] SortedUsageIdList(int[] symbols, int[] otherKeys)
        {
            return new[]
            {
                Range(0x04, 13), Range(0x11, 13), Range(0x1E, 10), Range(0x3A, 12),
                new[] { 0x28, 0x29, 0x2A, 0x2B, 0x2C, 0x39 }, symbols, Range(0x46, 13), Range(0xE0, 8).Concat(otherKeys).ToArray(),
            };
        }

        private static int[][] ShortCutUsageIdList(int[] symbols)
        {
            return new[]
            {
                new[] { 0 }.Concat(Range(0x04, 12)).ToArray(), Range(0x10, 14), Range(0x1E, 10), Range(0x3A, 12),
                Range(0x28, 5), symbols, Range(0x49, 10),
            };
        }
    }
}
