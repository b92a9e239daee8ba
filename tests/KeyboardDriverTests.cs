/*
 * Drives KeyboardDriver against FakeKeyboard: each test queues device replies, calls one driver
 * method, then checks the recorded reports, connects, disconnects and result. Replies must have
 * the expected length and prefix; a short reply, a wrong prefix, a thrown exception, a null reply
 * or a failed send gives false or null. The last test feeds GetFirmDataSize into GetFirmPosition
 * and both into GetFirmData.
 */
using System;
using System.Linq;
using PelreNor.Models;
using Prism.Events;
using Xunit;

namespace PelreNor.Tests
{
    public class KeyboardDriverTests
    {
        private readonly FakeKeyboard keyboard = new FakeKeyboard();
        private readonly KeyboardDriver driver;

        public KeyboardDriverTests()
        {
            driver = new KeyboardDriver(new AppConfigData(), keyboard, new ToolUtility(), new KeyboardLibrary(), new Logger(),
                null, new LiteralResourcesLoader(), new EventAggregator(), null);
        }

        [Fact]
        public void SetProfileNoSendsTheProfileAndTakesBothReplies()
        {
            // Only the second reply starts with the sent prefix 03 11 01.
            keyboard.Reply(ConstDefinition.BufferSizeUSB, 0x02, 0x11, 0x01);
            keyboard.Reply(ConstDefinition.BufferSizeUSB, 0x03, 0x11, 0x01);

            Assert.True(driver.SetProfileNo(2));

            var report = Assert.Single(keyboard.Sent);
            Assert.Equal(ConstDefinition.BufferSizeUSB, report.Length);
            // Byte 4 carries the profile number passed in.
            Assert.Equal(new byte[] { 0x03, 0x11, 0x01, 0x00, 0x02 }, report.Take(5));
        }

        [Fact]
        public void SetAppFirmVersionWritesTheDigitsOnTheKeymapInterface()
        {
            keyboard.Reply(ConstDefinition.BufferSizeUSB, 0x03, 0x10, 0x0B);

            Assert.True(driver.SetAppFirmVersion("01.02"));

            Assert.Equal(new[] { new LiteralResourcesLoader().HardwareIdPattern }, keyboard.ConnectedPatterns);
            // After the prefix come the digits of "01.02" in ASCII with the dot dropped, then a
            // zero byte.
            Assert.Equal(new byte[] { 0x03, 0x10, 0x0B, 0x30, 0x31, 0x30, 0x32, 0x00 }, keyboard.Sent.Single().Take(8));
            Assert.Equal(1, keyboard.Disconnects);
        }

        [Fact]
        public void ManualKeyboardTakesTheFirmwareVersionWithoutTheDevice()
        {
            var manual = new KeyboardDriver(new AppConfigData { isUsingManualKeyboard = true }, keyboard, new ToolUtility(), new KeyboardLibrary(), new Logger(),
                null, new LiteralResourcesLoader(), new EventAggregator(), null);

            Assert.True(manual.SetAppFirmVersion("01.02"));
            Assert.Empty(keyboard.ConnectedPatterns);
        }

        [Fact]
        public void BootloaderVersionIsItsSeventhByteInHex()
        {
            keyboard.Reply(ConstDefinition.BufferSizeFirmware, 0xF6, 0x02, 0xFD, 0x00, 0x02, 0x00, 0x1A);

            // Byte 6 of the reply, 0x1A, comes back as the lowercase hex text "1a".
            Assert.Equal("1a", driver.GetMCUBootloaderVersion().Result);
            Assert.Equal(new byte[] { 0xF7, 0x01, 0xFE, 0x00, 0x02 }, keyboard.Sent.Single().Take(5));
            Assert.Equal(ConstDefinition.BufferSizeFirmware, keyboard.Sent.Single().Length);
        }

        [Fact]
        public void BootloaderReplyOfTheKeymapInterfaceLengthIsRefused()
        {
            // The same bytes in a BufferSizeUSB-sized reply give null, so the length alone
            // decides.
            keyboard.Reply(ConstDefinition.BufferSizeUSB, 0xF6, 0x02, 0xFD, 0x00, 0x02, 0x00, 0x1A);

            Assert.Null(driver.GetMCUBootloaderVersion().Result);
        }

        [Fact]
        public void RepliesOfWrongLengthOrPrefixOrLateOnesFailTheExchange()
        {
            // The driver is reused, so each failing case must leave it ready for the next
            // exchange.
            keyboard.Reply(ConstDefinition.BufferSizeUSB - 1, 0x03, 0x10, 0x0B);
            Assert.False(driver.SetAppFirmVersion("01.02"));

            keyboard.Reply(ConstDefinition.BufferSizeUSB, 0x02, 0x10, 0x0B);
            Assert.False(driver.SetAppFirmVersion("01.02"));

            keyboard.Replies.Enqueue(new TimeoutException());
            Assert.False(driver.SetAppFirmVersion("01.02"));

            // A null reply passes through the fake's cast as a null array.
            keyboard.Replies.Enqueue(null);
            Assert.False(driver.SetAppFirmVersion("01.02"));
        }

        [Fact]
        public void LastPrefixByteIsAMinimum()
        {
            // 0C, above the 0B sent, still passes; 0A, below it, fails.
            keyboard.Reply(ConstDefinition.BufferSizeUSB, 0x03, 0x10, 0x0C);
            Assert.True(driver.SetAppFirmVersion("01.02"));

            keyboard.Reply(ConstDefinition.BufferSizeUSB, 0x03, 0x10, 0x0A);
            Assert.False(driver.SetAppFirmVersion("01.02"));
        }

        [Fact]
        public void FailedSendClosesTheDeviceWithoutWaitingForAReply()
        {
            keyboard.SendResult = -1;

            Assert.False(driver.SetAppFirmVersion("01.02"));

            // There are two disconnects here, against one after a successful exchange, and no
            // reply was ever queued.
            Assert.Equal(2, keyboard.Disconnects);
            Assert.Empty(keyboard.Replies);
        }

        [Fact]
        public void FirmwareImageSplitsIntoSixPartsPaddedToSixteenBytes()
        {
            // The sizes cover each padding case: 100 needs 12 zero bytes, 1 needs 15, 16 and 48
            // need none, and 0 leaves no body.
            var sizes = new[] { 100, 16, 1, 0, 33, 48 };
            var image = sizes.SelectMany((size, part) =>
            {
                var header = new byte[16];
                // Bytes 12 to 15 of each 16-byte header hold the size, reversed from
                // BitConverter's order, which makes it big-endian on a little-endian machine.
                BitConverter.GetBytes(size).Reverse().ToArray().CopyTo(header, 12);
                var body = Enumerable.Repeat((byte)(part + 1), size).Concat(new byte[(16 - size % 16) % 16]);
                return header.Concat(body);
            }).ToArray();

            var partSizes = driver.GetFirmDataSize(image);
            var positions = driver.GetFirmPosition(partSizes);
            var parts = driver.GetFirmData(image, positions, partSizes);

            Assert.Equal(sizes, partSizes);
            // Each position skips the padded body before it plus a header: 16, then 16 + 112 + 16
            // = 144, 144 + 16 + 16 = 176, and so on.
            Assert.Equal(new[] { 16, 144, 176, 208, 224, 288 }, positions);
            Assert.Equal(Enumerable.Repeat((byte)1, 100), parts[0]);
            Assert.Equal(new byte[] { 3 }, parts[2]);
            Assert.Empty(parts[3]);
            Assert.Equal(Enumerable.Repeat((byte)6, 48), parts[5]);
        }
    }
}
