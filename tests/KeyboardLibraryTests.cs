/*
 * Checks KeyboardLibrary's model tables through its public calls: default keymaps per layout,
 * copies of kept keymaps, name, layout and colour per model, the Fn1 value of keys still holding
 * their default code, firmware-to-model matching and the usage-ID palettes. Every call gets the
 * same six DIP switches, all off.
 */
using System.Linq;
using PelreNor.Models;
using Xunit;

namespace PelreNor.Tests
{
    public class KeyboardLibraryTests
    {
        private readonly KeyboardLibrary library = new KeyboardLibrary();
        private readonly bool[] dipSwitch = new bool[6];

        [Fact]
        public void DefaultKeymapFollowsTheModelsLayout()
        {
            // The two models loaded here are the English-layout and Japanese-layout ones, as the
            // model-table test asserts.
            var english = library.LoadDefaultKeymapData("PD-ID100B", dipSwitch, "01.00");
            var japanese = library.LoadDefaultKeymapData("PD-ID120B", dipSwitch, "01.00");

            Assert.Equal(0x28, english.Profile1.Normal[ConstDefinition.KeyNumber_JapaneseLayout_Enter]);
            Assert.Equal(0xE2, english.Profile1.Normal[ConstDefinition.KeyNumber_EnglishLayout_LeftAlt]);
            Assert.Equal(0x5101, english.Profile4.Normal[59]);
            Assert.Equal(0x89, japanese.Profile1.Normal[29]);
            foreach (var profile in new[] { english.Profile1, english.Profile2, english.Profile3, english.Profile4, japanese.Profile4 })
            {
                // Every layer of every profile checked, Normal and the three Fn layers, has 120
                // entries.
                Assert.All(new[] { profile.Normal, profile.WithFn1, profile.WithFn2, profile.WithFn3 }, layer => Assert.Equal(120, layer.Length));
            }
        }

        [Fact]
        public void KeptDefaultKeymapIsHandedOutAsACopy()
        {
            // With false as the last argument, a write into the returned map must not reach the
            // next call, which still reads 0x29.
            library.GetDefaultKeymapData("PD-ID100B", dipSwitch, "01.00", false).Profile1.Normal[0] = 0;

            Assert.Equal(0x29, library.GetDefaultKeymapData("PD-ID100B", dipSwitch, "01.00", false).Profile1.Normal[0]);
        }

        [Fact]
        public void ModelTableGivesLayoutColourAndName()
        {
            Assert.Equal(KeyboardLayoutType.English, library.GetKeyboardLayoutType("PD-ID100B"));
            Assert.Equal(KeyboardLayoutType.Japanese, library.GetKeyboardLayoutType("PD-ID120B"));
            Assert.Equal(KeyboardColorType.Black, library.GetKeyboardColor("PD-ID120B"));
            // The Japanese model's name is its type number plus " Japanese", and every entry of
            // TypeNumbers yields a name beginning with its type number.
            Assert.Equal("PD-ID120B Japanese", library.GetKeyboardName("PD-ID120B"));
            Assert.All(ConstDefinition.TypeNumbers, typeNumber => Assert.StartsWith(typeNumber, library.GetKeyboardName(typeNumber)));
        }

        [Fact]
        public void KeyKeepingItsDefaultCodeLocksTheKeypadOperatorOnFn1()
        {
            // H (0x0B) is key 36 and carries keypad * (0x55) on its Fn1 layer.
            Assert.Equal(0x55, library.GetWithFnKeyForSpecialKey(0x0B, 36, "PD-ID100B", dipSwitch));
            // The check also holds on the Japanese-layout model, but fails for the same code on
            // key 37.
            Assert.True(library.IsSpecialKey(0x0B, 36, "PD-ID120B", dipSwitch));
            Assert.False(library.IsSpecialKey(0x0B, 37, "PD-ID100B", dipSwitch));
            // -1 means no Fn1 value, here for code 0x04 on key 31.
            Assert.Equal(-1, library.GetWithFnKeyForSpecialKey(0x04, 31, "PD-ID100B", dipSwitch));
        }

        [Fact]
        public void FirmwareFitsOnlyItsOwnModel()
        {
            Assert.True(library.IsInstallableKeyboard("PD-ID100B", "PD-ID100B"));
            Assert.False(library.IsInstallableKeyboard("PD-ID100B", "PD-ID120B"));
            // An empty firmware model name does not match.
            Assert.False(library.IsInstallableKeyboard("", "PD-ID100B"));
        }

        [Fact]
        public void PalettesFitTheirPanelsAndOfferOnlyMappableKeys()
        {
            var english = library.GetShortCutEnglishUsageIdList();
            // Each palette is an array of rows: English shortcuts have seven or eight rows, the
            // other lists at most eight, and the device list at most two.
            Assert.Contains(english.Length, new[] { 7, 8 });
            Assert.True(library.GetShortCutJapaneseUsageIdList().Length <= 8);
            Assert.True(library.GetSortedEnglishUsageIdList().Length <= 8);
            Assert.True(library.GetSortedJapaneseUsageIdList().Length <= 8);
            Assert.True(library.GetDeviceUsageIdList().Length <= 2);

            var all = english.Concat(library.GetShortCutJapaneseUsageIdList()).Concat(library.GetSortedEnglishUsageIdList())
                .Concat(library.GetSortedJapaneseUsageIdList()).Concat(library.GetDeviceUsageIdList()).SelectMany(row => row);
            // Every usage ID in every row must be mappable on the English model, while -1 and
            // 0x5301 are not.
            Assert.All(all, usageId => Assert.True(library.IsMappableKey(usageId, "PD-ID100B", dipSwitch, "01.00")));
            Assert.False(library.IsMappableKey(-1, "PD-ID100B", dipSwitch, "01.00"));
            Assert.False(library.IsMappableKey(0x5301, "PD-ID100B", dipSwitch, "01.00"));
        }
    }
}
