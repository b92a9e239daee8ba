/*
 * Pins the numeric and text rules of ToolUtility's static and instance helpers with small worked
 * inputs. The inputs cover versions, byte arrays, shortcut codes, Fn layers, keymaps, path lengths
 * and log text.
 */
using System;
using PelreNor.Models;
using PelreNor.Models.Definitions;
using Xunit;

namespace PelreNor.Tests
{
    public class ToolUtilityTests
    {
        [Fact]
        public void VersionsCompareByNumberNotByText()
        {
            Assert.True(ToolUtility.CompareFirmVersion("01.02", "01.10") < 0);
            Assert.Equal(0, ToolUtility.CompareFirmVersion("01.02", "1.2"));
            // Numerically 10 beats 2 in the third field, although "1" sorts before "2" as text;
            // leading zeros are ignored, and a letter throws FormatException.
            Assert.True(ToolUtility.CompareToolVersion("1.1.10.0", "1.1.2.1") > 0);
            Assert.Throws<FormatException>(() => ToolUtility.CompareFirmVersion("B0.00", "01.00"));
        }

        [Fact]
        public void FirmwarePrefixMustMatchExactly()
        {
            var toolUtility = new ToolUtility();
            // A cloned, equal array matches; a different array or null does not.
            Assert.True(toolUtility.CheckPrefix(ConstDefinition.FWPrefixData, (byte[])ConstDefinition.FWPrefixData.Clone()));
            Assert.False(toolUtility.CheckPrefix(ConstDefinition.FWPrefixData, new byte[] { 0x50, 0x4E, 0x46, 0x00 }));
            Assert.False(toolUtility.CheckPrefix(ConstDefinition.FWPrefixData, null));
        }

        [Fact]
        public void BytesReadAsOneBigEndianNumber()
        {
            Assert.Equal(0x00012345, ToolUtility.ConvertBytesToInt(new byte[] { 0x00, 0x01, 0x23, 0x45 }));
        }

        [Fact]
        public void ShortCutTooltipNamesItsModifiers()
        {
            // The modifier part sits above the low byte: 3 * 256 + 4 = 772 carries modifier 3 and
            // key 4, and without a modifier part the tooltip is empty.
            Assert.Equal("Ctrl + Shift + ", ToolUtility.ShortCutTooltipResult(3 * 256 + 4));
            Assert.Equal("Right Alt + GUI + ", ToolUtility.ShortCutTooltipResult((4 + 8 + 16) * 256 + 4));
            Assert.Equal("", ToolUtility.ShortCutTooltipResult(4));
        }

        [Fact]
        public void FnTabShowsItsOwnLayerOrTheNormalLayer()
        {
            // Value 0x5101 with third argument 0 shows the Normal layer even from the WithFn2 tab;
            // with 1 it shows WithFn1.
            Assert.Equal(FnMode.Normal, ToolUtility.ReverseFnMode(0x5101, FnMode.WithFn2, 0));
            Assert.Equal(FnMode.WithFn1, ToolUtility.ReverseFnMode(0x5101, FnMode.Normal, 1));
            Assert.Equal(FnMode.WithFn3, ToolUtility.ReverseAssignFnMode(0x5103, FnMode.Normal, 3));
        }

        [Fact]
        public void KeymapsDifferingInAnyLayerAreNotTheSame()
        {
            var profile = new ProfileData();
            var other = new ProfileData(profile);
            Assert.True(ToolUtility.IsSameKeymap(profile, other));
            // Changing only the last entry of the third Fn layer is enough to make the keymaps
            // differ.
            other.WithFn3[119] = 4;
            Assert.False(ToolUtility.IsSameKeymap(profile, other));
            Assert.True(new ToolUtility().ContainsUsageId(other, 4));
            Assert.False(new ToolUtility().ContainsUsageId(profile, 4));
        }

        [Fact]
        public void PathLengthCountsWhatTheUserSees()
        {
            var path = "C:\\" + new string('a', 250) + "\U0001F600.json";
            // The emoji is a surrogate pair, so Length counts it as two UTF-16 units although it
            // shows as one character; one more leading character makes the check fail.
            Assert.Equal(260, path.Length);
            Assert.True(path.IsValidLength(ConstDefinition.MaxLength_FilePath));
            Assert.False(("a" + path).IsValidLength(ConstDefinition.MaxLength_FilePath));
        }

        [Fact]
        public void LogTextKeepsJapanese()
        {
            Assert.Equal("キーボード error", ToolUtility.SjisToUtf8("キーボード error"));
        }
    }
}
