/*
 * Talks to a keyboard over USB HID reports. It reads the keyboard's identity, DIP switches,
 * gesture pad and pointing stick settings and keymaps, writes keymaps and settings back, and
 * flashes a firmware image split into six parts. Every report goes out through Write, and replies
 * come back through ReadCheck, which accepts a reply only if its length and leading bytes match an
 * expected prefix. The top-level operations open the device with Connect or FirmWareConnect and
 * close it in finally blocks around their main work. The private helpers assume a connection is
 * already open. Keymaps are handled per profile: the code selects the profile on the device,
 * addresses each layer in 26-byte windows, then restores the profile that was active before.
 * Firmware update switches several times between the normal and firmware interfaces, with fixed
 * waits, and publishes progress events throughout.
 */
using PelreNor.Events;
using PelreNor.Models.Definitions;
using Newtonsoft.Json;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace PelreNor.Models
{
    /// <summary>
    /// Holds no connection handle itself. Whether a device is open, and through which interface, is
    /// state of the injected driver that every helper below relies on. IsBTMacAddressValid and
    /// keyboardTypeDatas are the only fields changed after construction.
    /// </summary>
    public class KeyboardDriver
    {
        AppConfigData appConfigData;
        IUSBDriver driver;
        ToolUtility toolUtility;
        KeyboardLibrary keyboardLibrary;
        ILogger logger;
        IIOManager ioManager;
        LiteralResourcesLoader literalResources;
        IEventAggregator eventAggregator;
        PropertyData propertyData;
        /// <summary>
        /// Replaced on each full read from KeyboardDatalist.json. It is used only to check that the
        /// reported type number is listed, so the initial empty dictionary is never consulted
        /// before that load.
        /// </summary>
        Dictionary<string, KeyboardTypeData> keyboardTypeDatas = new Dictionary<string, KeyboardTypeData>();

        // キーマップバイナリにおけるそれぞれのキーマップ間のオフセット(バイト)
        const byte OFFSET = 26;

        // USB HID出力用のバッファサイズとは別にFWアップ用のデータ部のバッファサイズをここで指定する
        const int FIRMUP_SEND_BUFFER_MAX_LENGTH = 56;
        // FirmType.BTのみ転送するバッファサイズが違うので分けて指定する
        const int FIRMUP_BT_SEND_BUFFER_SIZE = 32;

        // BTのバージョンが取得できたかどうか
        bool IsBTMacAddressValid;

        /// <summary>
        /// Only stores the collaborators. No device connection is made until an operation calls
        /// Connect or FirmWareConnect.
        /// </summary>
        public KeyboardDriver(AppConfigData appConfigData, IUSBDriver driver, ToolUtility toolUtility, KeyboardLibrary keyboardLibrary,
            ILogger logger, IIOManager ioManager, LiteralResourcesLoader literalResources, IEventAggregator eventAggregator,
            PropertyData propertyData)
        {
            this.appConfigData = appConfigData;
            this.driver = driver;
            this.toolUtility = toolUtility;
            this.keyboardLibrary = keyboardLibrary;
            this.logger = logger;
            this.ioManager = ioManager;
            this.literalResources = literalResources;
            this.eventAggregator = eventAggregator;
            this.propertyData = propertyData;
        }

        //接続関数（）
        bool Connect()
        {
            // Both connect helpers match the same vendor and product ids and differ only in the
            // third pattern argument: the resource-supplied hardware id pattern here, and a fixed
            // string in FirmWareConnect. Firmup and GetAllKeyboardInformation try this one first
            // and fall back to the other when it fails.
            if (!driver.Connect(literalResources.VendorId, literalResources.ProductIds, literalResources.HardwareIdPattern))
            {
                return false;
            }

            return true;
        }

        //接続関数（Firmup）
        bool FirmWareConnect()
        {
            // Used after the device has been put into update mode, and as the fallback when the
            // normal pattern finds nothing. A success here when Connect has failed is what Firmup
            // and GetAllKeyboardInformation treat as the BootFirmware state.
            if (!driver.Connect(literalResources.VendorId, literalResources.ProductIds, "mi_00"))
            {
                return false;
            }

            return true;
        }

        //切断関数
        void Disconnect()
        {
            // The public operations call this from finally blocks, so the driver is released after
            // each operation whether it succeeded or not.
            driver.Disconnect();
        }

        //書き込み
        bool Write(byte[] input, String id)
        {
            try
            {
                // A negative byte count from Send counts as a send failure: the report is logged
                // in hex and the driver is disconnected, so later calls need a fresh connect. A
                // timeout only logs and returns false, leaving the connection as it was. Here the
                // id is only a log label.
                int writeBytes = driver.Send(input, literalResources.TimeoutTimeForUSBCommunication);
                if (0 > writeBytes)
                {
                    logger.Error("Keyboard Communication Error " + id + " (send)");
                    logger.Error("sendData = " + BitConverter.ToString(input));
                    driver.Disconnect();
                    return false;
                }
            }
            catch (TimeoutException)
            {
                logger.Error("Keyboard Communication Error " + id + " (timeout)");
                return false;
            }

            return true;
        }

        //書いて受け取り
        byte[] WriteReadCheck(byte[] input, byte[] prefix, String id)
        {
            // Write
            if (!Write(input, id))
            {
                return null;
            }

            // Read&Check
            return ReadCheck(prefix, id);
        }

        // 受け取ったデータが正しいかチェックする
        bool ValidateReceivedData(byte[] receivedData, byte[] prefix, String id)
        {
            // Ids containing the letter E, such as 0xE2, expect a reply of BufferSizeFirmware
            // bytes; all others expect BufferSizeUSB. A reply of any other length is rejected
            // before its contents are looked at.
            if (id.Contains("E"))
            {
                if (receivedData.Length != ConstDefinition.BufferSizeFirmware)
                {
                    return false;
                }
            }
            else
            {
                if (receivedData.Length != ConstDefinition.BufferSizeUSB)
                {
                    return false;
                }
            }

            // All prefix bytes except the last must match exactly. For example, with prefix 02 10
            // 01 the reply must begin 02 10, and its third byte is checked separately below. The
            // prefix must hold at least one byte, since its last element is indexed.
            if (!receivedData.Take(prefix.Length - 1).SequenceEqual(prefix.Take(prefix.Length - 1)))
            {
                return false;
            }

            // The last prefix byte is a lower bound, not an exact value: a reply byte of 0x01 or
            // higher satisfies a prefix ending in 0x01. This also holds where the prefix ends in a
            // size or checksum byte, as in FirmupStart, FirmupSend and FirmupEnd.
            if (receivedData[prefix.Length - 1] < prefix[prefix.Length - 1])
            {
                return false;
            }

            return true;
        }

        //読み込んでチェック
        byte[] ReadCheck(byte[] prefix, String id)
        {
            //READ
            byte[] receivedData = null;
            try
            {
                // The id is also passed to the driver. A timeout, a null reply and a malformed
                // reply each return null with a different log suffix, so callers need only one
                // null check.
                receivedData = driver.Receive(literalResources.TimeoutTimeForUSBCommunication, id);
            }
            catch (TimeoutException)
            {
                logger.Error("Keyboard Communication Error " + id + " (timeout)");
                return null;
            }
            if (receivedData == null)
            {
                logger.Error("Keyboard Communication Error " + id + " (receive)");
                return null;
            }

            //CHECK
            if (!ValidateReceivedData(receivedData, prefix, id))
            {
                logger.Error("Keyboard Communication Error " + id + " (format error)");
                logger.Error("receiveData = " + BitConverter.ToString(receivedData));
                return null;
            }

            return receivedData;
        }

        //同じキーボードか確認
        WriteToSYROVOResult CheckSameKeyboard(KeyboardData keyboardData)
        {
            logger.Info("KeyboardDriver.CheckSameKeyboard Start");

            // Both reads must succeed for the check to pass, but only the type number is compared
            // with the stored data. The DIP switch values are read and then dropped, so a changed
            // switch setting does not count as a mismatch.
            GetKeyboardInformationDataclass currentKeyboardInfomation = GetKeyboardInformation();
            if (currentKeyboardInfomation == null)
            {
                logger.Error("Can't get keyboard information.");
                return WriteToSYROVOResult.CommunicationError;
            }
            bool[] currentDipSwitchInformation = GetDipswInformation();
            if (currentDipSwitchInformation == null)
            {
                logger.Error("Can't get the states of dipswtichs.");
                return WriteToSYROVOResult.CommunicationError;
            }

            // キーボードの種類が合わない場合は中断
            if (keyboardData.TypeNumber != currentKeyboardInfomation.TypeNumber)
            {
                logger.Error("Different Keyboard (Initial:" + keyboardData.TypeNumber + ", Current:" + currentKeyboardInfomation.TypeNumber + ")");
                return WriteToSYROVOResult.KeyboardMismatchError;
            }

            return WriteToSYROVOResult.Success;
        }

        //キーボードの情報を取得
        GetKeyboardInformationDataclass GetKeyboardInformation()
        {
            // Sends six query reports in turn on one reused buffer. Each step overwrites only
            // bytes 0 to 2, so the remaining bytes stay zero. The first failed exchange returns
            // null, so a partly filled result is never returned.
            GetKeyboardInformationDataclass getKeyboardInformationDataclass = new GetKeyboardInformationDataclass();

            //Name
            byte[] input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0x02;        //Report ID
            input[1] = 0x10;
            input[2] = 0x01;

            //Param
            byte[] prefix = new byte[] { 0x02, 0x10, 0x01 };

            // Write&Read&Check
            byte[] output = WriteReadCheck(input, prefix, "0x02");
            if (output == null) {
                return null;
            }
            // Text fields take 29 bytes from offset 3 of the reply, with trailing NUL padding
            // removed. A field that fills all 29 bytes is kept whole.
            getKeyboardInformationDataclass.KeyboardName = Encoding.ASCII.GetString(output, 3, 29).TrimEnd('\0');

            //Version
            input[0] = 0x02;        //Report ID
            input[1] = 0x10;
            input[2] = 0x03;

            //Param
            byte[] prefix2 = new byte[] { 0x02, 0x10, 0x03 };

            // Write&Read&Check
            byte[] output2 = WriteReadCheck(input, prefix2, "0x02");
            if (output2 == null) {
                return null;
            }
            getKeyboardInformationDataclass.KeyboardVersion = Encoding.ASCII.GetString(output2, 3, 29).TrimEnd('\0');

            //TypeNumber
            input[0] = 0x02;        //Report ID
            input[1] = 0x10;
            input[2] = 0x05;

            //Param
            byte[] prefix3 = new byte[] { 0x02, 0x10, 0x05 };

            // Write&Read&Check
            byte[] output3 = WriteReadCheck(input, prefix3, "0x02");
            if (output3 == null) {
                return null;
            }
            // CheckSameKeyboard compares this value, and GetAllKeyboardInformation looks it up in
            // KeyboardDatalist.json.
            getKeyboardInformationDataclass.TypeNumber = Encoding.ASCII.GetString(output3, 3, 29).TrimEnd('\0');

            // FirmVersion
            input[0] = 0x02;        //Report ID
            input[1] = 0x10;
            input[2] = 0x0B;

            //Param
            byte[] prefix4 = new byte[] { 0x02, 0x10, 0x0B };

            // Write&Read&Check
            byte[] output4 = WriteReadCheck(input, prefix4, "0x02");
            if (output4 == null)
            {
                return null;
            }
            // The firmware version is four ASCII characters from offset 3, split into two pairs:
            // reply bytes '0','1','2','3' give "01.23". SetAppFirmVersion writes the same four
            // characters back after removing the dot.
            getKeyboardInformationDataclass.FirmVersion = Encoding.ASCII.GetString(output4, 3, 2) + "." + Encoding.ASCII.GetString(output4, 5, 2);

            //KeyboardSerialNumber
            input[0] = 0x02;        //Report ID
            input[1] = 0x10;
            input[2] = 0x07;

            //Param
            byte[] prefix5 = new byte[] { 0x02, 0x10, 0x07 };

            // Write&Read&Check
            byte[] output5 = WriteReadCheck(input, prefix5, "0x02");
            if (output5 == null)
            {
                return null;
            }
            getKeyboardInformationDataclass.KeyboardSerialNumber = Encoding.ASCII.GetString(output5, 3, 29).TrimEnd('\0');


            //Pointing Stick Tap Information
            input[0] = 0x02;        //Report ID
            // This query uses command group 0x11. GetPointingStickInformation sends the same query
            // and keeps other bytes of the reply.
            input[1] = 0x11;
            input[2] = 0x04;        //Pointing Stick Information

            //Param
            byte[] prefix7 = new byte[] { 0x02, 0x11, 0x04 };

            // Write&Read&Check
            byte[] output7 = WriteReadCheck(input, prefix7, "0x02");
            if (output7 == null)
            {
                return null;
            }

            // Any non-zero value in reply byte 12 counts as tap enabled.
            if (output7[12] == 0)
            {
                getKeyboardInformationDataclass.PointingStickTap = false;
            }
            else
            {
                getKeyboardInformationDataclass.PointingStickTap = true;
            }

            return getKeyboardInformationDataclass;
        }

        //DIPSW情報を取得
        bool[] GetDipswInformation()
        {
            // Reply bytes 3 to 8 give six switch states, one per byte, and any non-zero byte reads
            // as on. When the exchange succeeds, the result always has six entries.
            byte[] input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0x02;    //Report ID
            input[1] = 0x11;
            input[2] = 0x03;

            //Param
            byte[] prefix = new byte[] { 0x02, 0x11, 0x03 };

            // Write&Read&Check
            byte[] output = WriteReadCheck(input, prefix, "0x02");
            if (output == null)
            {
                return null;
            }
            bool[] dipswTable = new bool[6];

            for (int i = 0; i < 6; i++)
            {
                if (output[3 + i] == 0)
                {
                    dipswTable[i] = false;
                }
                else
                {
                    dipswTable[i] = true;
                }
            }

            return dipswTable;
        }

        //GesturePadの情報を取得
        bool[] GetGesturePadInformation()
        {
            // Queries pads 0 to 3 one at a time by putting the index in byte 4 of the same
            // request. If any pad fails, the whole read returns null instead of partial states.
            bool[] GesturePad = new bool[4];
            byte[] input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0x02;        //Report ID
            input[1] = 0x11;
            input[2] = 0x05;        //GesturePad Information
            input[3] = 0x01;

            //Param
            byte[] prefix = new byte[] { 0x02, 0x11, 0x05, 0x01 };

            for (int i = 0; i < 4; i++)
            {
                input[4] = (byte)(i);

                // Write&Read&Check
                byte[] output = WriteReadCheck(input, prefix, "0x02");
                if (output == null)
                {
                    return null;
                }
                // Byte 9 of each pad's reply is the on/off state, and non-zero means on. The
                // expected prefix does not contain the pad index.
                if (output[9] == 0)
                {
                    GesturePad[i] = false;
                }
                else
                {
                    GesturePad[i] = true;
                }
            }

            return GesturePad;
        }

        //GesturePadの速度情報を取得
        byte[] GetGesturePadSpeedInformation()
        {
            // Uses the same per-pad query as GetGesturePadInformation but keeps byte 12 of each
            // reply. SetGesturePadInformation writes these values back, so changing a pad's on/off
            // state keeps its current speed.
            byte[] GesturePadSpeed = new byte[4];
            byte[] input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0x02;        //Report ID
            input[1] = 0x11;
            input[2] = 0x05;        //GesturePad Information
            input[3] = 0x01;

            //Param
            byte[] prefix = new byte[] { 0x02, 0x11, 0x05, 0x01 };

            for (int i = 0; i < 4; i++)
            {
                input[4] = (byte)(i);

                // Write&Read&Check
                byte[] output = WriteReadCheck(input, prefix, "0x02");
                if (output == null)
                {
                    return null;
                }

                GesturePadSpeed[i] = output[12];
            }

            return GesturePadSpeed;
        }

        byte[] GetPointingStickInformation()
        {
            // Keeps reply bytes 8 and 11 of the pointing stick query.
            // SetPointingStickTapInformation writes them back at bytes 3 and 6, so only the tap
            // flag changes.
            byte[] PointingStickInformation = new byte[2];

            byte[] input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0x02;        //Report ID
            input[1] = 0x11;
            input[2] = 0x04;        //Pointing Stick Information

            // Param
            byte[] prefix = new byte[] { 0x02, 0x11, 0x04 };

            // Write&Read&Check
            byte[] output = WriteReadCheck(input, prefix, "0x02");
            if (output == null)
            {
                return null;
            }

            PointingStickInformation[0] = output[8];
            PointingStickInformation[1] = output[11];

            return PointingStickInformation;
        }

        //GesturePadの情報を書き込む
        bool SetGesturePadInformation(bool[] GesturePad, bool IsReturnToInitial)
        {
            // The current speeds are read first even when IsReturnToInitial is set. A failed read
            // therefore stops both modes before anything is written.
            byte[] currentSpeed = GetGesturePadSpeedInformation();
            if (currentSpeed == null)
            {
                return false;
            }

            byte[] input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0x03;        //Report ID
            input[1] = 0x11;
            input[2] = 0x05;        //GesturePad Information
            input[3] = 0x01;

            // Param
            byte[] prefix = new byte[] { 0x03, 0x11, 0x05, 0x01 };

            // Sends one set report per pad, with report id 0x03 and the pad index in byte 4. With
            // IsReturnToInitial, bytes 5 to 8 come from GesturePadInitialData for every pad and
            // the GesturePad array is not read. Otherwise byte 5 is 1 or 0 from the array, bytes 6
            // and 7 are zero, and byte 8 is the speed read above, so the array must hold four
            // entries. A failure on one pad leaves the earlier pads already written.
            for (int i = 0; i < 4; i++)
            {
                input[4] = (byte)(i);

                if (IsReturnToInitial)
                {
                    input[5] = ConstDefinition.GesturePadInitialData[0];
                    input[6] = ConstDefinition.GesturePadInitialData[1];
                    input[7] = ConstDefinition.GesturePadInitialData[2];
                    input[8] = ConstDefinition.GesturePadInitialData[3];
                }
                else
                {
                    input[5] = Convert.ToByte(GesturePad[i]);
                    input[6] = 0x00;
                    input[7] = 0x00;
                    input[8] = currentSpeed[i];
                }

                // Write&Read&Check
                byte[] output = WriteReadCheck(input, prefix, "0x03");
                if (output == null)
                {
                    return false;
                }
            }

            return true;
        }

        //PointingStickのTap情報を書き込む
        bool SetPointingStickTapInformation(bool PointingStickTap, bool IsReturnToInitial)
        {
            // The current values are fetched first, and a failed read stops before writing, even
            // in the reset case where they are not used.
            byte[] currentPointingStickInformation = GetPointingStickInformation();

            if (currentPointingStickInformation == null)
            {
                return false;
            }

            byte[] input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0x03;        //Report ID
            input[1] = 0x11;
            input[2] = 0x04;        //Pointing Stick Information

            if (IsReturnToInitial)
            {
                // Copies PointingStickInitialData into consecutive bytes from offset 3. The
                // PointingStickTap argument is ignored in this branch.
                for (int i = 0; i < ConstDefinition.PointingStickInitialData.Length; ++i)
                {
                    input[i + 3] = ConstDefinition.PointingStickInitialData[i];
                }
            }
            else
            {
                // Read-modify-write: bytes 3 and 6 put back the two values read by
                // GetPointingStickInformation, bytes 4 and 5 are fixed, and byte 7 is 1 when tap
                // is enabled and 0 otherwise.
                input[3] = currentPointingStickInformation[0];
                input[4] = 0x01;
                input[5] = 0x00;
                input[6] = currentPointingStickInformation[1];
                input[7] = Convert.ToByte(PointingStickTap);
            }

            // Param
            byte[] prefix = new byte[] { 0x03, 0x11, 0x04 };

            // Write&Read&Check
            byte[] output = WriteReadCheck(input, prefix, "0x03");

            if (output == null)
            {
                return false;
            }

            return true;
        }

        //現在のプロファイル番号を取得
        int? GetCurrentProfileNo()
        {
            // Returns null only when the exchange fails. Otherwise the number is reply byte 4, the
            // same position SetProfileNo writes, so callers can pass it back to SetProfileNo to
            // restore the profile.
            int currentProfileNo = 0;

            byte[] input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0x02;    //Report ID
            input[1] = 0x11;
            input[2] = 0x01;

            //Param
            byte[] prefix = new byte[] { 0x02, 0x11, 0x01 };

            //Write&Read&Check
            byte[] output = WriteReadCheck(input, prefix, "0x02");
            if (output == null)
            {
                return null;
            }
            currentProfileNo = output[4];

            return currentProfileNo;
        }

        //キーマップ書き込みDetail
        bool SetkeymapDetail(byte[] input, int[] keymapData)
        {
            // Writes a 120-entry keymap in ten reports. Each report carries the 16-bit address in
            // bytes 1 and 2 and up to thirteen big-endian 16-bit values from byte 4 on. keymapData
            // must hold at least 120 entries.
            byte[] prefix;
            int Address = 0x0;
            int[] buffer = new int[120];

            for (int read_count = 0; read_count < 10; read_count++)
            {
                // The address is read back from the request itself. The caller's starting address
                // in input[1..2] is the base, and each later pass adds OFFSET. For the WithFn1
                // base 0x00F0 (240), the passes use addresses 240, 266, 292 and so on up to 474.
                Address = (input[1] << 8) + input[2];
                if (read_count != 0x0)
                {
                    Address = Address + OFFSET;
                }
                input[1] = (byte)(Address >> 8);
                input[2] = (byte)(Address & 0xFF);

                for (int i = 0; i < OFFSET; i = i + 2)
                {
                    // Ten passes of thirteen values would be 130 entries. On the last pass,
                    // indices 117 to 119 are written and the loop stops at index 120, so only
                    // payload bytes 4 to 9 of that report are filled. The bytes after them still
                    // hold the previous pass's values.
                    if (read_count == 9 && read_count * (OFFSET / 2) + i / 2 == buffer.Length)
                    {
                        break;
                    }
                    input[i + 4] = (byte)(keymapData[read_count * (OFFSET / 2) + i / 2] >> 8);
                    input[i + 5] = (byte)(keymapData[read_count * (OFFSET / 2) + i / 2]);
                }

                // The reply must echo command 0x13 and this pass's address, and its byte 3 must be
                // at least 0x1B.
                prefix = new byte[] { 0x13, input[1], input[2], 0x1B };

                // Write&Authenticate
                byte[] output = WriteReadCheck(input, prefix, "0x13");
                if (output == null)
                {
                    return false;
                }
            }
            return true;
        }

        //キーマップ書き込み
        bool SetKeymap(KeymapFnKey fnKey, int[] keymapData)
        {
            // Each layer has its own base address, 240 bytes (120 two-byte entries) apart: Normal
            // 0x0000, WithFn1 0x00F0, WithFn2 0x01E0, WithFn3 0x02D0. The keymap goes into
            // whichever profile is currently selected on the device, so callers choose it with
            // SetProfileNo first. An fnKey outside these four cases sends nothing and still
            // returns true.
            byte[] input = new byte[ConstDefinition.BufferSizeUSB];

            switch (fnKey)
            {
                case KeymapFnKey.Normal:
                    input[0] = 0x13;
                    input[1] = 0x00;
                    input[2] = 0x00;
                    input[3] = 0x1B;

                    //Set
                    if (!SetkeymapDetail(input, keymapData)) { return false; }
                    break;

                case KeymapFnKey.WithFn1:
                    input[0] = 0x13;
                    input[1] = 0x00;
                    input[2] = 0xF0;
                    input[3] = 0x1B;

                    //Set
                    if (!SetkeymapDetail(input, keymapData)) { return false; }
                    break;

                case KeymapFnKey.WithFn2:
                    input[0] = 0x13;
                    input[1] = 0x01;
                    input[2] = 0xE0;
                    input[3] = 0x1B;

                    //Set
                    if (!SetkeymapDetail(input, keymapData)) { return false; }
                    break;

                case KeymapFnKey.WithFn3:
                    input[0] = 0x13;
                    input[1] = 0x02;
                    input[2] = 0xD0;
                    input[3] = 0x1B;

                    //Set
                    if (!SetkeymapDetail(input, keymapData)) { return false; }
                    break;
            }

            return true;
        }


        //キーマップ情報を取得Detail
        int[] GetkeymapDetail(byte[] input)
        {
            // Reading counterpart of SetkeymapDetail. It uses the same ten address steps of OFFSET
            // bytes and decodes each reply from byte 4 on as big-endian 16-bit values. The result
            // always has 120 entries: the last pass fills indices 117 to 119 and ignores the rest
            // of its reply. Any failed exchange drops the partial buffer and returns null.
            byte[] prefix;
            int Address = 0x0;
            int[] buffer = new int[120];

            for (int read_count = 0; read_count < 10; read_count++)
            {
                Address = (input[1] << 8) + input[2];
                if (read_count != 0x0)
                {
                    Address = Address + OFFSET;
                }

                input[1] = (byte)(Address >> 8);
                input[2] = (byte)(Address & 0xFF);

                // Param
                prefix = new byte[] { 0x12, input[1], input[2], 0x1B };

                // Write&Read&Check
                byte[] output = WriteReadCheck(input, prefix, "0x12");
                if (output == null)
                {
                    return null;
                }

                for (int i = 0; i < OFFSET; i = i + 2)
                {
                    if (read_count == 9 && read_count * (OFFSET / 2) + i / 2 == buffer.Length)
                    {
                        break;
                    }
                    // Example: reply bytes 0x01 and 0x2C at the pair's position give the entry
                    // value 0x012C, which is 300.
                    buffer[read_count * (OFFSET / 2) + i / 2] = (output[i + 4] << 8) + output[i + 5];
                }
            }

            return buffer;
        }

        //キーマップ情報を取得
        int[] GetKeymap(KeymapFnKey fnKey)
        {
            // Uses read command 0x12 with the same base addresses as SetKeymap and reads from
            // whichever profile is active on the device. An fnKey outside the four cases returns
            // null, which GetAllKeyboardInformation treats the same as a failed read.
            byte[] input = new byte[ConstDefinition.BufferSizeUSB];
            int[] buffer = null;

            switch (fnKey)
            {
                case KeymapFnKey.Normal:
                    input[0] = 0x12;
                    input[1] = 0x00;
                    input[2] = 0x00;
                    input[3] = 0x1B;

                    //Get
                    buffer = GetkeymapDetail(input);
                    if (buffer == null)
                    { return null; }

                    break;

                case KeymapFnKey.WithFn1:
                    input[0] = 0x12;
                    input[1] = 0x00;
                    input[2] = 0xF0;
                    input[3] = 0x1B;

                    //Get
                    buffer = GetkeymapDetail(input);
                    if (buffer == null)
                    { return null; }

                    break;

                case KeymapFnKey.WithFn2:
                    input[0] = 0x12;
                    input[1] = 0x01;
                    input[2] = 0xE0;
                    input[3] = 0x1B;

                    //Get
                    buffer = GetkeymapDetail(input);
                    if (buffer == null)
                    { return null; }

                    break;

                case KeymapFnKey.WithFn3:
                    input[0] = 0x12;
                    input[1] = 0x02;
                    input[2] = 0xD0;
                    input[3] = 0x1B;

                    //Get
                    buffer = GetkeymapDetail(input);
                    if (buffer == null)
                    { return null; }

                    break;
            }

            return buffer;
        }


        //プロファイル番号の設定
        public bool SetProfileNo(int profileNo)
        {
            // Selects profile 0 to 3 with a 0x03 set report that carries the number in byte 4. A
            // number outside 0 to 3 leaves byte 4 at zero, which sends the same report as profile
            // 0.
            byte[] input = new byte[ConstDefinition.BufferSizeUSB];
            input[0] = 0x03;
            input[1] = 0x11;
            input[2] = 0x01;
            input[3] = 0x00;

            switch (profileNo)
            {
                case 0:
                    input[4] = 0x00;
                    break;

                case 1:
                    input[4] = 0x01;
                    break;

                case 2:
                    input[4] = 0x02;
                    break;

                case 3:
                    input[4] = 0x03;
                    break;
            }

            //Param
            byte[] prefix = new byte[] { 0x02, 0x11, 0x01 };

            //Write
            byte[] output = WriteReadCheck(input, prefix, "0x03");

            //READ
            output = ReadCheck(new byte[] { 0x03, 0x11, 0x01 }, "0x03");

            // The result of the combined write and read above is replaced by a second read. Only
            // that second reply decides the return value, and it must begin 03 11 with a third
            // byte of at least 0x01.
            if (output == null)
            {
                return false;
            }

            return true;
        }


        //ファームバージョンの書き換え
        public bool SetAppFirmVersion(string firmVersion)
        {
            // With the manual keyboard option set, nothing is sent and success is reported.
            if (appConfigData.isUsingManualKeyboard)
            {
                return true;
            }

            if (!Connect())
            {
                return false;
            }

            try
            {
                byte[] input = new byte[ConstDefinition.BufferSizeUSB];
                // The dot is removed and the remaining characters are sent as ASCII from byte 3,
                // the same layout GetKeyboardInformation reads. For example, "01.23" becomes the
                // four bytes '0','1','2','3'.
                firmVersion = firmVersion.Replace(".", "");
                byte[] TempFirmVersion = System.Text.Encoding.ASCII.GetBytes(firmVersion);

                input[0] = 0x03;
                input[1] = 0x10;
                input[2] = 0x0B;

                for (int i = 0; i < TempFirmVersion.Length; i++)
                {
                    input[i + 3] = TempFirmVersion[i];
                }

                //Param
                byte[] prefix = new byte[] { 0x03, 0x10, 0x0B };

                // Write&Read&Check
                byte[] output = WriteReadCheck(input, prefix, "0x03");
                if (output == null)
                {
                    return false;
                }
                return true;
            }
            finally
            {
                // The connection opened above is closed on every exit, including after a failed
                // exchange.
                Disconnect();
            }

        }

        //FirmUp用 タッチパッドを持ち上げる
        bool FirmupEnterTouchPad()
        {
            // Sends the same report for pads 0 to 3, with the index in byte 4 and fixed bytes 3,
            // 5, 6 and 7. It only writes and reads no reply. The loop stops at the first failed
            // write and returns that result. Firmup calls it on the normal connection just before
            // FirmupModeChange.
            byte[] input = new byte[ConstDefinition.BufferSizeUSB];
            bool localReturn = false;

            input[0] = 0x03;
            input[1] = 0x11;
            input[2] = 0x05;
            input[3] = 0x03;
            input[5] = 0x07;
            input[6] = 0x01;
            input[7] = 0x07;

            for (int count = 0; count < 4; count++)
            {
                input[4] = (byte)(count);

                //Write
                localReturn = Write(input, "0xE0");
                if (!localReturn)
                {
                    break;
                }
            }

            return localReturn;
        }

        public async Task<string> GetMCUBootloaderVersion()
        {
            // Runs the blocking write and read on a thread-pool task and awaits it. The version is
            // reply byte 6 written as lowercase hexadecimal without padding, so 0x1A gives "1a"
            // and 0x05 gives "5". The id makes ReadCheck expect a BufferSizeFirmware reply.
            byte[] input = new byte[ConstDefinition.BufferSizeFirmware];
            byte[] output = new byte[ConstDefinition.BufferSizeFirmware];
            byte[] prefix = new byte[] { 0xF6, 0x02, 0xFD, 0x00, 0x02 };

            input[0] = 0xF7;
            input[1] = 0x01;
            input[2] = 0xFE;
            input[3] = 0x00;
            input[4] = 0x02;

            await Task.Run(() =>
            {
                output = WriteReadCheck(input, prefix, "0xE2");
            });
            
            if (output == null)
            {
                return null;
            }

            string bootloaderVersion = System.Convert.ToString(output.Skip(6).Take(1).ToArray()[0], 16);
            if (bootloaderVersion == "")
            {
                return null;
            }

            return bootloaderVersion;
        }

        /// <summary>
        /// Sends the same query form as FirmupGetVersion with 0x01 in byte 3, but returns only
        /// whether a non-empty string came back: 29 bytes from offset 5 with trailing NULs trimmed.
        /// The text itself is dropped. Firmup stores the result in IsBTMacAddressValid to choose
        /// between sending the BT enter packet at once and the longer reconnect wait.
        /// </summary>
        async Task<bool> GetBTVersion()
        {
            byte[] input = new byte[ConstDefinition.BufferSizeFirmware];
            byte[] output = new byte[ConstDefinition.BufferSizeFirmware];
            byte[] prefix = new byte[] { 0xF6, 0x02, 0xFD, 0x01, 0x02 };

            string btVersion = "";

            input[0] = 0xF7;
            input[1] = 0x01;
            input[2] = 0xFE;
            input[3] = 0x01;
            input[4] = 0x02;

            await Task.Run(() =>
            {
                output = WriteReadCheck(input, prefix, "0xE2");
            });
            if (output == null)
            {
                return false;
            }

            btVersion = System.Text.Encoding.ASCII.GetString(output, 5, 29).TrimEnd('\0');
            if (btVersion == "")
            {
                return false;
            }

            return true;
        }

        //FirmUp用 モード変更
        bool FirmupModeChange()
        {
            // A write-only report with report id 0x0B and no reply check. Callers then wait and
            // reconnect through FirmWareConnect.
            byte[] input = new byte[ConstDefinition.BufferSizeUSB];

            input[0] = 0x0B;
            input[1] = 0x02;

            //Write&Authenticate
            return Write(input, "0xE0");
        }

        //FirmUp用 タッチパッドのバージョン取得
        async Task<bool> FirmupGetVersion(int firmType)
        {
            // Succeeds when the reply starts F6 02 FD, echoes the part type, then has 02 00 and a
            // last checked byte of at least 0x01. Firmup polls it up to 20 times per touchpad part
            // before writing, and no version value is kept.
            byte[] input = new byte[ConstDefinition.BufferSizeFirmware];
            byte[] output = new byte[ConstDefinition.BufferSizeFirmware];

            input[0] = 0xF7;
            input[1] = 0x01;
            input[2] = 0xFE;
            input[3] = (byte)(firmType);
            input[4] = 0x02;

            await Task.Run(() =>
            {
                output = WriteReadCheck(input, new byte[] { 0xF6, 0x02, 0xFD, (byte)firmType, 0x02, 0x00, 0x01 }, "0xE5");
            });
            if (output == null)
            {
                return false;
            }

            return true;
        }

        //FirmUp用 BTとタッチパッドファームアップ用パケットを送る
        bool FirmupForBTAndTouchPad(FirmType firmType)
        {
            // Write-only enter command for the given part type. No reply is read, so success only
            // means the report was sent. Firmup pauses before the FirmupStart that follows.
            byte[] input = new byte[ConstDefinition.BufferSizeFirmware];

            input[0] = 0xF7;
            input[1] = 0x61;
            input[2] = 0x9E;
            input[3] = (byte)(firmType);

            return Write(input, "0xE0");
        }

        //FirmUpの準備
        bool FirmupStart(uint firmSize, FirmType firmType)
        {
            // Announces a part upload. Byte 3 holds the part type, bytes 4 to 7 hold fixed values
            // that differ between BT and all other types, and bytes 8 to 10 hold the size as a
            // 24-bit big-endian number. Only the low 24 bits of firmSize are sent: 0x012345 gives
            // 01 23 45. The reply must echo all of these after F6 41 BE, with the last size byte
            // checked as a lower bound.
            byte[] input = new byte[ConstDefinition.BufferSizeFirmware];
            byte[] output = new byte[ConstDefinition.BufferSizeFirmware];

            input[0] = 0xF7;
            input[1] = 0x31;
            input[2] = 0xCE;
            input[3] = (byte)(firmType);

            if (firmType != FirmType.BT)
            {
                input[4] = 0x08;
                input[5] = 0x00;
                input[6] = 0x84;
                input[7] = 0x00;
            }
            else
            {
                input[4] = 0x00;
                input[5] = 0x01;
                input[6] = 0x90;
                input[7] = 0x00;
            }


            input[8] = (byte)((firmSize) >> 16);
            input[9] = (byte)((firmSize) >> 8);
            input[10] = (byte)(firmSize);

            // Param
            byte[] prefix = new byte[] { 0xF6, 0x41, 0xBE, (byte)firmType, input[4], input[5], input[6], input[7], input[8], input[9], input[10] };

            //Write&Read&Check
            output = WriteReadCheck(input, prefix, "0xE1");
            if (output == null)
            {
                return false;
            }

            return true;
        }

        //FirmUp本体
        async Task<bool> FirmupSend(uint dataNumber, byte[] data, FirmType firmType, RunningFirmwareState isMCUBrokenState)
        {
            // Splits the part into packets of 32 bytes for BT and 56 for all other types, and
            // sends them in order, each one awaited on a thread-pool task. The first failed packet
            // returns false, and later packets are not sent. A dataNumber of zero gives zero
            // packets and returns true without sending. Progress is published after each accepted
            // packet.
            logger.Info("[FirmupSend] 1");

            uint numberOfPacket = 0;
            uint packetNumber;
            uint position;
            int progress;
            byte[] prefix;

            if (firmType == FirmType.BT)
            {
                // The packet count is dataNumber divided by the packet size, rounded up. For
                // example, 100 bytes of BT data give 100/32 = 3 with remainder 4, so 4 packets.
                if (dataNumber % FIRMUP_BT_SEND_BUFFER_SIZE != 0)
                {
                    numberOfPacket = dataNumber / FIRMUP_BT_SEND_BUFFER_SIZE + 1;
                }
                else
                {
                    numberOfPacket = dataNumber / FIRMUP_BT_SEND_BUFFER_SIZE;
                }

                logger.Info("[FirmupSend] 2"); //Part2, Part3, Part4が極稀に失敗しているので原因調査用ログ

                for (packetNumber = 0; packetNumber < numberOfPacket; packetNumber++)
                {
                    byte checksum = 0x00;

                    //データを注視する場所を指定する
                    position = packetNumber * FIRMUP_BT_SEND_BUFFER_SIZE;
                    // Receive is the end offset the device is expected to echo; for a packet that
                    // is not the last, it is the start of the next packet.
                    uint Receive = position + FIRMUP_BT_SEND_BUFFER_SIZE;

                    byte[] input = new byte[ConstDefinition.BufferSizeFirmware];

                    input[0] = 0xF7;
                    input[1] = 0x33;
                    input[2] = 0xCC;
                    input[3] = (byte)(firmType);
                    // Each packet is F7 33 CC, then the part type, then the 24-bit start offset
                    // big-endian in bytes 4 to 6. Byte 7 gets the payload checksum after the copy,
                    // and the payload starts at byte 8.
                    input[4] = (byte)(position >> 16);
                    input[5] = (byte)(position >> 8);
                    input[6] = (byte)(position);

                    logger.Info("[FirmupSend] 3"); //Part2, Part3, Part4が極稀に失敗しているので原因調査用ログ

                    //指定した場所からデータを送信用に切り出す
                    if (packetNumber == (numberOfPacket - 1))
                    {
                        // For the last BT packet, the expected echo is rounded up to a whole
                        // packet. With 100 bytes and 4 packets it is 128, although only the last 4
                        // bytes (offsets 96 to 99) are copied. The checksum is the byte sum of the
                        // payload, wrapping at 256.
                        Receive = numberOfPacket * FIRMUP_BT_SEND_BUFFER_SIZE;
                        for (int i = 8; i < dataNumber - packetNumber * FIRMUP_BT_SEND_BUFFER_SIZE + 8; i++)
                        {
                            // position advances as bytes are copied, so after the loop it holds
                            // the end offset that the progress formula below uses.
                            input[i] = data[position++];
                            checksum += input[i];
                        }
                    }
                    else
                    {
                        for (int i = 8; i < 8 + FIRMUP_BT_SEND_BUFFER_SIZE; i++)
                        {
                            input[i] = data[position++];
                            checksum += input[i];
                        }
                    }
                    input[7] = checksum;

                    byte[] output = new byte[ConstDefinition.BufferSizeFirmware];

                    //Param
                    prefix = new byte[] { 0xF6, 0x42, 0xBD, (byte)firmType, (byte)(Receive >> 16), (byte)(Receive >> 8), (byte)(Receive), checksum };

                    //Write&Read&Check
                    logger.Info("[FirmupSend] 4 (" + packetNumber); //Part2, Part3, Part4が極稀に失敗しているので原因調査用ログ

                    // The last prefix byte is the checksum, which ValidateReceivedData compares as
                    // a lower bound.
                    await Task.Run(() =>
                    {
                        output = WriteReadCheck(input, prefix, "0xE2");
                    });

                    logger.Info("[FirmupSend] 5 (" + packetNumber); //Part2, Part3, Part4が極稀に失敗しているので原因調査用ログ

                    if (output == null)
                    {
                        return false;
                    }

                    // BT progress runs from 70 toward 80. With 100 bytes, position is 64 after the
                    // second packet, so progress is 70 + 640/100 = 76.
                    progress = 70 + (int)((position * 10) / dataNumber);
                    eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(progress));
                }
            }
            else
            {
                if (dataNumber % FIRMUP_SEND_BUFFER_MAX_LENGTH != 0)
                {
                    numberOfPacket = dataNumber / FIRMUP_SEND_BUFFER_MAX_LENGTH + 1;
                }
                else
                {
                    numberOfPacket = dataNumber / FIRMUP_SEND_BUFFER_MAX_LENGTH;
                }

                logger.Info("[FirmupSend] 2"); //Part2, Part3, Part4が極稀に失敗しているので原因調査用ログ

                for (packetNumber = 0; packetNumber < numberOfPacket; packetNumber++)
                {
                    byte checksum = 0x00;

                    //データを注視する場所を指定する
                    position = packetNumber * FIRMUP_SEND_BUFFER_MAX_LENGTH;
                    uint Receive = position + FIRMUP_SEND_BUFFER_MAX_LENGTH;

                    byte[] input = new byte[ConstDefinition.BufferSizeFirmware];

                    input[0] = 0xF7;
                    input[1] = 0x33;
                    input[2] = 0xCC;
                    input[3] = (byte)(firmType);
                    input[4] = (byte)(position >> 16);
                    input[5] = (byte)(position >> 8);
                    input[6] = (byte)(position);

                    logger.Info("[FirmupSend] 3"); //Part2, Part3, Part4が極稀に失敗しているので原因調査用ログ

                    //指定した場所からデータを送信用に切り出す
                    if (packetNumber == (numberOfPacket - 1))
                    {
                        // For other types, the last packet's expected echo is the actual part
                        // length, not a rounded value. With 120 bytes, the three packets expect
                        // 56, 112 and 120, and the last one carries 8 bytes.
                        Receive = (uint)data.Length;
                        for (int i = 8; i < dataNumber - packetNumber * FIRMUP_SEND_BUFFER_MAX_LENGTH + 8; i++)
                        {
                            input[i] = data[position++];
                            checksum += input[i];
                        }
                    }
                    else
                    {
                        for (int i = 8; i < 8 + FIRMUP_SEND_BUFFER_MAX_LENGTH; i++)
                        {
                            input[i] = data[position++];
                            checksum += input[i];
                        }
                    }
                    input[7] = checksum;

                    byte[] output = new byte[ConstDefinition.BufferSizeFirmware];

                    //Param
                    prefix = new byte[] { 0xF6, 0x42, 0xBD, (byte)firmType, (byte)(Receive >> 16), (byte)(Receive >> 8), (byte)(Receive), checksum };

                    //Write&Read&Check
                    logger.Info("[FirmupSend] 4 (" + packetNumber); //Part2, Part3, Part4が極稀に失敗しているので原因調査用ログ

                    await Task.Run(() =>
                    {
                        output = WriteReadCheck(input, prefix, "0xE2");
                    });

                    logger.Info("[FirmupSend] 5 (" + packetNumber); //Part2, Part3, Part4が極稀に失敗しているので原因調査用ログ

                    if (output == null)
                    {
                        return false;
                    }

                    // GESTURE with BAD BOOTLOADER case
                    if (firmType == FirmType.MCU)
                    {
                        // MCU progress covers 10 to 20 when the device started in the BootFirmware
                        // state, which is the first MCU write, and 80 to 90 otherwise.
                        if (isMCUBrokenState == RunningFirmwareState.BootFirmware)
                        {
                            progress = 10 + (int)((position * 10) / dataNumber);
                            eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(progress));
                        }
                        else
                        {
                            progress = 80 + (int)((position * 10) / dataNumber);
                            eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(progress));
                        }
                    }
                    else
                    {
                        // GESTURE with BAD BOOTLOADER case
                        if (isMCUBrokenState == RunningFirmwareState.BootFirmware)
                        {
                            // Other parts get progress bands from their numeric type. In the
                            // BootFirmware state the band is 35 + 5×(type−1) plus up to 5;
                            // otherwise it is 10×(type−1) plus up to 10. For a part of numeric
                            // type 3 outside the boot state, halfway through gives 20 + 5 = 25.
                            progress = (35 + (5 * (Convert.ToInt32(firmType) - 1))) + (int)((position * 5) / dataNumber);
                            eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(progress));
                        }
                        else
                        {
                            progress = (10 * (Convert.ToInt32(firmType) - 1)) + (int)((position * 10) / dataNumber);
                            eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(progress));
                        }
                    }


                }
            }
            logger.Info("[FirmupSend] 6"); //Part2, Part3, Part4が極稀に失敗しているので原因調査用ログ
            return true;
        }

        //FirmUp完了処理
        async Task<bool> FirmupEnd(uint firmSize, byte[] data, FirmType firmType)
        {
            // Ends a part upload with a checksum over the first firmSize bytes of data: a byte sum
            // wrapping at 256, so data must hold at least that many bytes. For BT the exchange
            // runs synchronously and the reply is checked only up to the part type. For other
            // types it runs on a thread-pool task, and the reply's fifth byte must be at least the
            // checksum.
            byte bufferCheckSum = 0;
            byte[] input = new byte[ConstDefinition.BufferSizeFirmware];
            byte[] output = new byte[ConstDefinition.BufferSizeFirmware];

            input[0] = 0xF7;
            input[1] = 0x34;
            input[2] = 0xCB;
            input[3] = (byte)(firmType);

            for (int i = 0; i < firmSize; i++)
            {
                bufferCheckSum += data[i];
            }
            input[4] = bufferCheckSum;

            if (firmType == FirmType.BT)
            {
                //Param
                byte[] prefix = new byte[] { 0xF6, 0x44, (0xBB), (byte)(firmType) };

                //Write&Authenticate
                return WriteReadCheck(input, prefix, "0xE3") != null;
            }
            else
            {
                //Param
                byte[] prefix = new byte[] { 0xF6, 0x44, (0xBB), (byte)(firmType), bufferCheckSum };

                await Task.Run(() =>
                {
                    //Write&Authenticate
                    output = WriteReadCheck(input, prefix, "0xE4");
                });

                return output != null;
            }
        }

        //FirmUp終了
        bool ExitFirmup(FirmType firmType)
        {
            // The MCU exit only writes and reads no reply. Every other type waits for a reply
            // beginning F6 64 9B, with the part type as a lower-bounded last byte.
            byte[] input = new byte[ConstDefinition.BufferSizeFirmware];
            byte[] output = new byte[ConstDefinition.BufferSizeFirmware];

            input[0] = 0xF7;
            input[1] = 0x63;
            input[2] = 0x9C;
            input[3] = (byte)(firmType);

            if (firmType == FirmType.MCU)
            {
                return Write(input, "0xE3");
            }
            else
            {
                //Param
                byte[] prefix = new byte[] { 0xF6, 0x64, 0x9B, (byte)(firmType) };

                //Write&Read&Check
                return WriteReadCheck(input, prefix, "0xE3") != null;
            }
        }

        //キーボード情報の取得
        public KeyboardData GetAllKeyboardInformation()
        {
            // Builds a full KeyboardData snapshot, or returns null on failure. The manual option
            // fills it from configuration with an empty revision and serial. This try covers only
            // that branch, so an exception while copying config values yields null.
            KeyboardData keyboardData = new KeyboardData();

            try //For the sake of debugging options
            {
                if (appConfigData.isUsingManualKeyboard)
                {
                    keyboardData.TypeNumber = appConfigData.typeNumber;
                    keyboardData.Revision = "";
                    keyboardData.Serial = "";
                    keyboardData.FirmVersion = appConfigData.firmVersion;
                    keyboardData.DipSwitch = appConfigData.dipSwitch;
                    keyboardData.Keymap = appConfigData.keymapData;
                    keyboardData.RunningFirmware = appConfigData.runningFirmware;
                    keyboardData.Keymap.Profile1.CopyTo(keyboardData.Property.SelectedProfile);

                    logger.Info("Keyboard Information : " + keyboardData.ToString());
                    return keyboardData;
                }
            }
            catch (Exception)
            {
                return null;
            }


            if (!Connect())
            {
                // When the normal interface is not found but the firmware interface is, the result
                // comes from GetHIDKeyboardInformation without any device query and is marked
                // BootFirmware. That call is outside the try blocks, so its
                // EnvironmentBrokenException reaches the caller.
                if (!FirmWareConnect())
                {
                    logger.Error("Can't connect any keyboards.");
                    return null;
                }

                // RunningFirmwareState.BootFirmware
                keyboardData = GetHIDKeyboardInformation();
                return keyboardData;
            }

            // From here every step must succeed in order. Any failure or exception returns null,
            // and the finally block disconnects.
            try
            {
                //Get Keyboard Information
                GetKeyboardInformationDataclass getKeyboardInformationDataclass = GetKeyboardInformation();
                if (getKeyboardInformationDataclass == null)
                {
                    logger.Error("Can't get keyboard information");
                    return null;
                }
                keyboardData.TypeNumber = getKeyboardInformationDataclass.TypeNumber;
                keyboardData.FirmVersion = getKeyboardInformationDataclass.FirmVersion;
                keyboardData.PointingStickTap = getKeyboardInformationDataclass.PointingStickTap;


                //get "keyboardData.TypeNumber" specification
                try
                {
                    // The type list is reloaded on every call. The EnvironmentBrokenException
                    // thrown when loading or parsing fails is inside the outer try, whose catch
                    // turns it into a null return as well.
                    string keyboardDataListText = ioManager.LoadFileAsString("KeyboardDatalist.json");
                    this.keyboardTypeDatas = JsonConvert.DeserializeObject<Dictionary<string, KeyboardTypeData>>(keyboardDataListText);
                }
                catch (Exception)
                {
                    throw new EnvironmentBrokenException("KeyboardDatalist.json is not found");
                }
                // A type number not listed in the file ends the read with null, before any DIP
                // switch or keymap query.
                if (!keyboardTypeDatas.ContainsKey(keyboardData.TypeNumber))
                {
                    logger.Error("Can't get Keyboard TypeNumber");
                    return null;
                }

                //Get DIP switch Information
                keyboardData.DipSwitch = GetDipswInformation();
                if (keyboardData.DipSwitch == null)
                {
                    logger.Error("Can't get DIP switch information");
                    return null;
                }

                //Get GesturePad Information
                keyboardData.GesturePad = GetGesturePadInformation();
                if (keyboardData.GesturePad == null)
                {
                    logger.Error("Can't get GesturePad information");
                    return null;
                }

                //Get Keymap Information
                keyboardData.Keymap = new KeymapData();
                // The profile active before reading is saved, so it can be restored after all four
                // profiles have been switched through.
                int? currentProfileNo = GetCurrentProfileNo();
                if (!currentProfileNo.HasValue)
                {
                    logger.Error("Can't get current profile number");
                    return null;
                }

                //Get Profile1
                if (SetProfileNo(0))
                {
                    // Each profile is selected on the device first, because GetKeymap reads
                    // whichever profile is active. Null layers are not checked here but in the
                    // block that runs after all four profiles are read.
                    keyboardData.Keymap.Profile1.Normal = GetKeymap(KeymapFnKey.Normal);
                    keyboardData.Keymap.Profile1.WithFn1 = GetKeymap(KeymapFnKey.WithFn1);
                    keyboardData.Keymap.Profile1.WithFn2 = GetKeymap(KeymapFnKey.WithFn2);
                    keyboardData.Keymap.Profile1.WithFn3 = GetKeymap(KeymapFnKey.WithFn3);
                }
                else
                {
                    logger.Error("Can't set Profile1");
                    return null;
                }

                //Get Profile2
                if (SetProfileNo(1))
                {
                    keyboardData.Keymap.Profile2.Normal = GetKeymap(KeymapFnKey.Normal);
                    keyboardData.Keymap.Profile2.WithFn1 = GetKeymap(KeymapFnKey.WithFn1);
                    keyboardData.Keymap.Profile2.WithFn2 = GetKeymap(KeymapFnKey.WithFn2);
                    keyboardData.Keymap.Profile2.WithFn3 = GetKeymap(KeymapFnKey.WithFn3);
                }
                else
                {
                    logger.Error("Can't set Profile2");
                    return null;
                }

                //Get Profile3
                if (SetProfileNo(2))
                {
                    keyboardData.Keymap.Profile3.Normal = GetKeymap(KeymapFnKey.Normal);
                    keyboardData.Keymap.Profile3.WithFn1 = GetKeymap(KeymapFnKey.WithFn1);
                    keyboardData.Keymap.Profile3.WithFn2 = GetKeymap(KeymapFnKey.WithFn2);
                    keyboardData.Keymap.Profile3.WithFn3 = GetKeymap(KeymapFnKey.WithFn3);
                }
                else
                {
                    logger.Error("Can't set Profile3");
                    return null;
                }

                //Get Profile4
                if (SetProfileNo(3))
                {
                    keyboardData.Keymap.Profile4.Normal = GetKeymap(KeymapFnKey.Normal);
                    keyboardData.Keymap.Profile4.WithFn1 = GetKeymap(KeymapFnKey.WithFn1);
                    keyboardData.Keymap.Profile4.WithFn2 = GetKeymap(KeymapFnKey.WithFn2);
                    keyboardData.Keymap.Profile4.WithFn3 = GetKeymap(KeymapFnKey.WithFn3);
                }
                else
                {
                    logger.Error("Can't set Profile4");
                    return null;
                }

                //Check Getting escape
                if (keyboardData.Keymap.Profile1.Normal == null ||
                    keyboardData.Keymap.Profile1.WithFn1 == null ||
                    keyboardData.Keymap.Profile1.WithFn2 == null ||
                    keyboardData.Keymap.Profile1.WithFn3 == null)
                {
                    logger.Error("Can't get the Profile1 from keyboard");
                    return null;
                }

                if (keyboardData.Keymap.Profile2.Normal == null ||
                    keyboardData.Keymap.Profile2.WithFn1 == null ||
                    keyboardData.Keymap.Profile2.WithFn2 == null ||
                    keyboardData.Keymap.Profile2.WithFn3 == null)
                {
                    logger.Error("Can't get the Profile2 from keyboard");
                    return null;
                }

                if (keyboardData.Keymap.Profile3.Normal == null ||
                    keyboardData.Keymap.Profile3.WithFn1 == null ||
                    keyboardData.Keymap.Profile3.WithFn2 == null ||
                    keyboardData.Keymap.Profile3.WithFn3 == null)
                {
                    logger.Error("Can't get the Profile3 from keyboard");
                    return null;
                }

                if (keyboardData.Keymap.Profile4.Normal == null ||
                    keyboardData.Keymap.Profile4.WithFn1 == null ||
                    keyboardData.Keymap.Profile4.WithFn2 == null ||
                    keyboardData.Keymap.Profile4.WithFn3 == null)
                {
                    logger.Error("Can't get the Profile4 from keyboard");
                    return null;
                }

                //Set except keymap data
                //fnボタン部分はDefaultの情報で塗りつぶす(読み込めない)
                KeymapData defaultKeymapData = keyboardLibrary.LoadDefaultKeymapData(keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion);

                // Any Fn-layer entry equal to 1 is replaced by the default map's Normal entry at
                // the same index for the same profile; Normal layers are kept as read. For
                // example, if Profile2.WithFn1[5] reads 1, it becomes
                // defaultKeymapData.Profile2.Normal[5]. GetKeymap always returns 120 entries,
                // which this loop relies on.
                for (int j = 0; j < 120; j++)
                {
                    if (keyboardData.Keymap.Profile1.WithFn1[j] == 1)
                    {
                        keyboardData.Keymap.Profile1.WithFn1[j] = defaultKeymapData.Profile1.Normal[j];
                    }
                    if (keyboardData.Keymap.Profile1.WithFn2[j] == 1)
                    {
                        keyboardData.Keymap.Profile1.WithFn2[j] = defaultKeymapData.Profile1.Normal[j];
                    }
                    if (keyboardData.Keymap.Profile1.WithFn3[j] == 1)
                    {
                        keyboardData.Keymap.Profile1.WithFn3[j] = defaultKeymapData.Profile1.Normal[j];
                    }

                    if (keyboardData.Keymap.Profile2.WithFn1[j] == 1)
                    {
                        keyboardData.Keymap.Profile2.WithFn1[j] = defaultKeymapData.Profile2.Normal[j];
                    }
                    if (keyboardData.Keymap.Profile2.WithFn2[j] == 1)
                    {
                        keyboardData.Keymap.Profile2.WithFn2[j] = defaultKeymapData.Profile2.Normal[j];
                    }
                    if (keyboardData.Keymap.Profile2.WithFn3[j] == 1)
                    {
                        keyboardData.Keymap.Profile2.WithFn3[j] = defaultKeymapData.Profile2.Normal[j];
                    }

                    if (keyboardData.Keymap.Profile3.WithFn1[j] == 1)
                    {
                        keyboardData.Keymap.Profile3.WithFn1[j] = defaultKeymapData.Profile3.Normal[j];
                    }
                    if (keyboardData.Keymap.Profile3.WithFn2[j] == 1)
                    {
                        keyboardData.Keymap.Profile3.WithFn2[j] = defaultKeymapData.Profile3.Normal[j];
                    }
                    if (keyboardData.Keymap.Profile3.WithFn3[j] == 1)
                    {
                        keyboardData.Keymap.Profile3.WithFn3[j] = defaultKeymapData.Profile3.Normal[j];
                    }

                    if (keyboardData.Keymap.Profile4.WithFn1[j] == 1)
                    {
                        keyboardData.Keymap.Profile4.WithFn1[j] = defaultKeymapData.Profile4.Normal[j];
                    }
                    if (keyboardData.Keymap.Profile4.WithFn2[j] == 1)
                    {
                        keyboardData.Keymap.Profile4.WithFn2[j] = defaultKeymapData.Profile4.Normal[j];
                    }
                    if (keyboardData.Keymap.Profile4.WithFn3[j] == 1)
                    {
                        keyboardData.Keymap.Profile4.WithFn3[j] = defaultKeymapData.Profile4.Normal[j];
                    }
                }

                //Reset profileNo
                if (SetProfileNo((int)currentProfileNo))
                {
                    // Restoring the profile that was active before the read is needed for success.
                    // If it fails, the collected data is dropped and null is returned.
                    keyboardData.Keymap.Profile1.CopyTo(keyboardData.Property.SelectedProfile);
                }
                else
                {
                    logger.Error(string.Format("Can't set Profile{0}", currentProfileNo.ToString()));
                    return null;
                }

                // The product id is taken from the driver while still connected. In the
                // BootFirmware state, Firmup later compares it with a fresh reading.
                keyboardData.ConnectedProductId = driver.ConnectedProductId;


                logger.Info("Keyboard Information : " + keyboardData.ToString());

                return keyboardData;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                Disconnect();
            }
        }

        //HID時の情報を取得する
        public KeyboardData GetHIDKeyboardInformation()
        {
            // Builds placeholder data without sending any report. The type number and firmware
            // version depend only on whether the connected product id is 22, and the keymap is the
            // packaged default for that type's layout. RunningFirmware is set to BootFirmware.
            KeyboardData keyboardData = new KeyboardData();

            keyboardData.ConnectedProductId = driver.ConnectedProductId;
            if (keyboardData.ConnectedProductId == 22)
            {
                keyboardData.TypeNumber = "PD-ID100B";
                keyboardData.FirmVersion = "B0.00";
            }
            else
            {
                keyboardData.TypeNumber = "PD-ID120B";
                keyboardData.FirmVersion = "B2.00";
            }

            // The layout picks the resource: an English layout loads English00.json from the
            // packaged resources, and every other layout loads Japanese0.json. A missing or
            // unreadable resource throws EnvironmentBrokenException.
            string path = "pack://application:,,,/Resources/KeymapDatas/";
            KeyboardLayoutType keyboardLayoutType = keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber);

            if (keyboardLayoutType == KeyboardLayoutType.English)
            {
                path += "English00";

            }
            else
            {
                path += "Japanese0";

            }
            path += ".json";

            try
            {
                string defaultKeymapDataText = ioManager.LoadResourceFileAsString(path);
                keyboardData.Keymap = JsonConvert.DeserializeObject<KeymapData>(defaultKeymapDataText);
            }
            catch (Exception)
            {
                throw new EnvironmentBrokenException(string.Format("{0} is not found", path));
            }

            keyboardData.RunningFirmware = RunningFirmwareState.BootFirmware;

            return keyboardData;
        }

        //キーボードに対するFirmup
        public async Task<WriteToSYROVOResult> Firmup(FirmData firmData, KeyboardData keyboardData)
        {
            // The manual option waits ten seconds and reports success without touching a device.
            if (appConfigData.isUsingManualKeyboard)
            {
                await Task.Delay(10000);

                return WriteToSYROVOResult.Success;
            }

            // Which interface answers decides the path. The normal one means application firmware
            // is running; the firmware one alone means BootFirmware, which changes the MCU
            // handling and progress ranges below.
            if (!Connect())
            {
                if (!FirmWareConnect())
                {
                    logger.Error("Can't connect any keyboards.");
                    return WriteToSYROVOResult.CommunicationError;
                }

                // gesture with bad bootloader case
                keyboardData.RunningFirmware = RunningFirmwareState.BootFirmware;
            }
            else
            {
                // The state is written into the caller's KeyboardData, so it stays set after
                // Firmup returns.
                keyboardData.RunningFirmware = RunningFirmwareState.AppFirmware;
            }

            try
            {
                logger.Info("Firmup Start");

                if (keyboardData.RunningFirmware == RunningFirmwareState.BootFirmware)
                {
                    // In the BootFirmware state the type is not queried, so the only identity
                    // check is that the stored product id equals the currently connected one.
                    if (keyboardData.ConnectedProductId != GetHIDKeyboardInformation().ConnectedProductId)
                    {
                        logger.Error("Connection Error or GetHIDKeyboardInformation Error");
                        return WriteToSYROVOResult.KeyboardMismatchError;
                    }
                }
                else
                {
                    //ファームウェア書込み前確認
                    WriteToSYROVOResult checkSameKeyboardResult = CheckSameKeyboard(keyboardData);
                    // In the application state the type number must match before anything changes
                    // on the device. The touchpad raise and the mode change only follow a match.
                    if (checkSameKeyboardResult != WriteToSYROVOResult.Success)
                    {
                        logger.Error("Connection Error or CheckSameKeyboard Error");
                        return checkSameKeyboardResult;
                    }

                    //FirmupEnterTouchPad
                    if (!FirmupEnterTouchPad())
                    {
                        logger.Error("Can't raise up TouchPad.");
                        return WriteToSYROVOResult.CommunicationError;
                    }

                    // Progress starts at 0, and a one-second pause separates the touchpad command
                    // from the mode change.
                    eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(0));
                    await Task.Delay(1000);

                    //FirmupModeChange
                    if (!FirmupModeChange())
                    {
                        logger.Error("Can't move to firmup state.");
                        return WriteToSYROVOResult.CommunicationError;
                    }

                }
            }
            finally
            {
                // The normal connection is closed on every path out of this block, since the next
                // steps reconnect through the firmware interface.
                Disconnect();
            }

            //1~9秒ほど間隔を空ける
            for (int count = 1; count < 10; count++)
            {
                // Nine one-second waits publish progress 1 to 9 before the code reconnects through
                // FirmWareConnect.
                eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count));
                await Task.Delay(1000);
            }

            //Reconnect (FirmwareConnect)
            if (!FirmWareConnect())
            {
                logger.Error("Can't connect");
                return WriteToSYROVOResult.CommunicationError;
            }

            try
            {
                // The image is split into six parts indexed by FirmType value: first the sizes
                // from the headers, then the start offsets past each 16-byte header, then a copy
                // of each part.
                int[] firmPartDataSize = GetFirmDataSize(firmData.FirmRawData);
                int[] position = GetFirmPosition(firmPartDataSize);
                byte[][] firmPartData = GetFirmData(firmData.FirmRawData, position, firmPartDataSize);

                // MCUの書き込みだけは特別
                if (keyboardData.RunningFirmware == RunningFirmwareState.BootFirmware)
                {
                    // In the BootFirmware state the MCU part is written first, on the firmware
                    // connection. WriteMCUFirmWare ends by reconnecting on the normal interface,
                    // which the touchpad raise and mode change below need. The firmware interface
                    // is then opened again after nine seconds.
                    WriteToSYROVOResult writeMCUFirmWareResult = await WriteMCUFirmWare(firmPartDataSize[(int)(FirmType.MCU)], firmPartData[(int)(FirmType.MCU)], keyboardData.RunningFirmware);
                    if (writeMCUFirmWareResult != WriteToSYROVOResult.Success)
                    {
                        return writeMCUFirmWareResult;
                    }
                    logger.Info("MCU first part writing finished");

                    //FirmupEnterTouchPad
                    if (!FirmupEnterTouchPad())
                    {
                        logger.Error("Can't raise up TouchPad.");
                        return WriteToSYROVOResult.CommunicationError;
                    }

                    // Progress jumps to 30 here and then runs 31 to 39 during the nine-second
                    // wait.
                    eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(30));
                    await Task.Delay(1000);

                    //FirmupModeChange
                    if (!FirmupModeChange())
                    {
                        logger.Error("Can't move to firmup state.");
                        return WriteToSYROVOResult.CommunicationError;
                    }

                    for (int count = 1; count < 10; count++)
                    {
                        eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count + 30));
                        await Task.Delay(1000);
                    }

                    //Reconnect (FirmwareConnect)
                    if (!FirmWareConnect())
                    {
                        logger.Error("Can't connect");
                        return WriteToSYROVOResult.CommunicationError;
                    }
                }

                //タッチパッドのファームアップ関係は間違ったデータが送られると
                //キーボードが壊れる可能性が高くなるので慎重にやる
                //その為、数回処理が失敗したらシステムを止める
                for (int firmType = (int)(FirmType.TouchPad1); firmType < firmPartDataSize.Length; firmType++)
                {
                    // Each touchpad part goes through version poll, enter, start, send, end and
                    // exit, in that order. The version poll is retried up to 20 times, 300 ms
                    // apart. Running out of retries returns NeedToRestartError rather than
                    // CommunicationError.
                    int count = 0;

                    //FirmupGetVersion
                    while (true)
                    {
                        if (!await FirmupGetVersion(firmType))
                        {
                            if (++count == 20)
                            {
                                logger.Error(string.Format("Can't find correct TouchPad{0}", (firmType - 1).ToString()));
                                return WriteToSYROVOResult.NeedToRestartError;
                            }
                            await Task.Delay(300);
                            continue;
                        }
                        break;
                    }

                    // The part steps are separated by 300 ms pauses.
                    await Task.Delay(300);

                    //FirmupForTouchPad
                    if (!FirmupForBTAndTouchPad((FirmType)firmType))
                    {
                        logger.Error(string.Format("Can't Enter TouchPad{0}", (firmType - 1).ToString()));
                        return WriteToSYROVOResult.CommunicationError;
                    }

                    await Task.Delay(300);

                    //FirmupStart
                    if (!FirmupStart((uint)firmPartDataSize[firmType], (FirmType)firmType))
                    {
                        logger.Error("Can't start TouchPad firmup.");
                        return WriteToSYROVOResult.CommunicationError;
                    }

                    //FirmupSend
                    if (!await FirmupSend((uint)firmPartDataSize[firmType], firmPartData[firmType], (FirmType)firmType, keyboardData.RunningFirmware))
                    {
                        logger.Error("Can't send TouchPad firmdata.");
                        return WriteToSYROVOResult.CommunicationError;

                    }

                    //FirmupEnd
                    if (!await FirmupEnd((uint)firmPartDataSize[firmType], firmPartData[firmType], (FirmType)firmType))
                    {
                        logger.Error("Can't end TouchPad firmup.");
                        return WriteToSYROVOResult.CommunicationError;
                    }

                    //ExitFirmup
                    if (!ExitFirmup((FirmType)firmType))
                    {
                        logger.Error("Can't exit TouchPad firmup.");
                        return WriteToSYROVOResult.CommunicationError;
                    }
                }

                // BTが動くかどうかの判定は BTのバージョンを取得してチェックしている
                IsBTMacAddressValid = await GetBTVersion();

                //ExitFirmup
                if (!ExitFirmup(FirmType.MCU))
                {
                    logger.Error("Can't exit MCU firmup.");
                    return WriteToSYROVOResult.CommunicationError;
                }

                // After the MCU exit the code waits ten seconds either way: progress 60 to 64 in
                // two-second steps in the BootFirmware state, and 50 to 59 in one-second steps
                // otherwise.
                if (keyboardData.RunningFirmware == RunningFirmwareState.BootFirmware)
                {
                    for (int count = 0; count < 5; count++)
                    {
                        eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count + 60));
                        await Task.Delay(2000);
                    }
                }
                else
                {
                    for (int count = 0; count < 10; count++)
                    {
                        eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count + 50));
                        await Task.Delay(1000);
                    }
                }

                //Reconnect
                if (!Connect())
                {
                    // If the normal interface answers after the MCU exit, it is switched back into
                    // update mode; if only the firmware interface answers, it is used as it is.
                    // Either way, after another five-second wait (65 to 69, or 60 to 69), the
                    // firmware interface is opened again.
                    if (!FirmWareConnect())
                    {
                        logger.Error("Can't connect any keyboards.");
                        return WriteToSYROVOResult.CommunicationError;
                    }
                }
                else if (!FirmupModeChange())
                {
                    logger.Error("Can't move to firmup state.");
                    return WriteToSYROVOResult.CommunicationError;
                }

                if (keyboardData.RunningFirmware == RunningFirmwareState.BootFirmware)
                {
                    for (int count = 0; count < 5; count++)
                    {
                        eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count + 65));
                        await Task.Delay(1000);
                    }
                }
                else
                {
                    for (int count = 0; count < 10; count++)
                    {
                        eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count + 60));
                        await Task.Delay(500);
                    }
                }

                //Reconnect (FirmwareConnect)
                if (!FirmWareConnect())
                {
                    logger.Error("Can't connect HID BootLoader");
                    return WriteToSYROVOResult.CommunicationError;
                }

                #region BTFirmup
                // IsBTMacAddressValid was set from GetBTVersion earlier in this run. When true,
                // the BT enter packet is sent at once. When false, no enter packet is sent and the
                // processing labels show a waiting message for 120 seconds: ten rounds of ten
                // 1.2-second steps, progress 0 to 99, with a FirmWareConnect at the start of each
                // round.
                if (IsBTMacAddressValid)
                {
                    if (!FirmupForBTAndTouchPad(FirmType.BT))
                    {
                        logger.Error("Can't start firmup.");
                        return WriteToSYROVOResult.NeedToRestartError;
                    }
                }
                else
                {
                    eventAggregator.GetEvent<StopProcessingEvent>().Publish();
                    eventAggregator.GetEvent<StartProcessingEvent>().Publish(
                           new StartProcessingEventEntity(Properties.Resources.FirmupPage_Waiting_DetailUpLabel, Properties.Resources.FirmupPage_WritingSYROVO_DetailBottomLabel));

                    // 一定間隔でPingする
                    for (int i = 0; i < 10; i++)
                    {
                        if (!FirmWareConnect())
                        {
                            logger.Error("Can't connect HID BootLoader");
                            return WriteToSYROVOResult.CommunicationError;
                        }


                        for (int count = 0; count < 10; count++)
                        {
                            eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count + i * 10));
                            await Task.Delay(1200);
                        }


                    }

                    eventAggregator.GetEvent<StopProcessingEvent>().Publish();
                    eventAggregator.GetEvent<StartProcessingEvent>().Publish(
                           new StartProcessingEventEntity(Properties.Resources.FirmupPage_WritingSYROVO_DetailUpLabel, Properties.Resources.FirmupPage_WritingSYROVO_DetailBottomLabel));
                }


                // From here, BT failures return NeedToRestartError. FirmupSend is given the
                // AppFirmware state here, but its BT branch does not use the state, so BT progress
                // stays in its 70 to 80 band.
                await Task.Delay(1000);
                //FirmupStart
                if (!FirmupStart((uint)firmPartDataSize[(int)FirmType.BT], FirmType.BT))
                {
                    logger.Error("Can't start BT firmup.");
                    return WriteToSYROVOResult.NeedToRestartError;
                }

                //FirmupSend
                if (!await FirmupSend((uint)firmPartDataSize[(int)FirmType.BT], firmPartData[(int)FirmType.BT], FirmType.BT, RunningFirmwareState.AppFirmware))
                {
                    logger.Error("Can't send BT firmdata.");
                    return WriteToSYROVOResult.NeedToRestartError;
                }

                //FirmupEnd
                if (!await FirmupEnd((uint)firmPartDataSize[(int)FirmType.BT], firmPartData[(int)FirmType.BT], FirmType.BT))
                {
                    logger.Error("Can't end BT firmup.");
                    return WriteToSYROVOResult.NeedToRestartError;
                }

                //ExitFirmup
                if (!ExitFirmup(FirmType.BT))
                {
                    logger.Error("Can't exit BT firmup.");
                    return WriteToSYROVOResult.NeedToRestartError;
                }
                #endregion BTFirmup



                await Task.Delay(1000);

                //MCUの残りの書き込み
                WriteToSYROVOResult writeMCUFirmWareResult2 = await WriteMCUFirmWare(firmPartDataSize[(int)(FirmType.MCU)], firmPartData[(int)(FirmType.MCU)], RunningFirmwareState.AppFirmware);
                // The MCU part is written again in full with AppFirmware progress (80 to 90, then
                // 90 to 99), in both states. On success WriteMCUFirmWare has reconnected the
                // normal interface, which the finally block then closes.
                if (writeMCUFirmWareResult2 != WriteToSYROVOResult.Success)
                {
                    return writeMCUFirmWareResult2;
                }
                logger.Info("FirmWare Writing finished");
            }
            finally
            {
                Disconnect();
            }

            return WriteToSYROVOResult.Success;
        }

        // MCUを uP する
        public async Task<WriteToSYROVOResult> WriteMCUFirmWare(int firmPartDataSize, byte[] firmPartData, RunningFirmwareState isMCUBrokenState)
        {
            //FirmupStart
            if (!FirmupStart((uint)firmPartDataSize, FirmType.MCU))
            {
                // Start, send, end and exit run in that order, and a failure at any of them
                // returns MCUFirmUpFailed. Only a failed final reconnect returns
                // CommunicationError.
                logger.Error("Can't start MCU firmup.");
                return WriteToSYROVOResult.MCUFirmUpFailed;
            }

            //FirmupSend
            if (!await FirmupSend((uint)firmPartDataSize, firmPartData, FirmType.MCU, isMCUBrokenState))
            {
                logger.Error("Can't send MCU firmdata.");
                return WriteToSYROVOResult.MCUFirmUpFailed;

            }

            //FirmupEnd
            if (!await FirmupEnd((uint)firmPartDataSize, firmPartData, FirmType.MCU))
            {
                logger.Error("Can't end MCU firmup.");
                return WriteToSYROVOResult.MCUFirmUpFailed;
            }

            //ExitFirmup
            if (!ExitFirmup(FirmType.MCU))
            {
                logger.Error("Can't exit MCU firmup.");
                return WriteToSYROVOResult.MCUFirmUpFailed;

            }

            // GESTURE with BAD BOOTLOADER case
            if (isMCUBrokenState == RunningFirmwareState.BootFirmware)
            {
                // The device gets 13 seconds (ten 1.3-second steps) before reconnecting. Progress
                // shows 20 to 29 in the BootFirmware state and 90 to 99 otherwise.
                for (int count = 0; count < 10; count++)
                {
                    eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count + 20));
                    await Task.Delay(1300);
                }
            }
            else
            {
                for (int count = 0; count < 10; count++)
                {
                    eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Publish(new NortificateFirmupProgressEventEntity(count + 90));
                    await Task.Delay(1300);
                }
            }

            // The reconnect uses the normal interface, so a success here leaves the caller on the
            // normal connection.
            if (!Connect())
            {
                logger.Error("Can't reconnect the keyboard.");
                return WriteToSYROVOResult.CommunicationError;
            }

            return WriteToSYROVOResult.Success;
        }

        //キーボードのファームデータを書き込み用のデータサイズ配列に変換する
        //キーボードのファームのデータ配列走査位置がよく変わっていたことを考え、
        //GetFirmDataSizeではバイナリデータ内の移動はラベルを使って行うことにする
        //データのサイズが変わる変わらないに限らずバイナリデータ内をふらふらできるようになるが代わりにラベルの指す位置を変えるだけで行けなくなることもなくなる
        public int[] GetFirmDataSize(byte[] rawData)
        {
            // Walks six consecutive records, each a 16-byte header followed by data. Each part
            // size comes from header bytes 12 to 15 through ToolUtility.ConvertBytesToInt, and the
            // sizes returned are unpadded. For example, a first part of 100 bytes puts the second
            // header at 0 + 16 + 112 = 128.
            int[] partDataSize = new int[6];
            int tmpDataSize = 0;
            int currentPos = 0;
            int nextTmpPos = 0;

            for (int i = 0; i < 6; ++i)
            {
                //ファームデータのヘッダをよみとる
                tmpDataSize = ToolUtility.ConvertBytesToInt(rawData.Skip(currentPos + 12).Take(4).ToArray());

                partDataSize[i] = tmpDataSize;

                //ヘッダのTotalSizeからサイズを割り出す
                //もとのファームデータは16byteの倍数になっていないと動かないので書き込み時はダミーバイトなどを入れて16byteの倍数になるようにする
                if (tmpDataSize % 16 != 0)
                {
                    nextTmpPos = tmpDataSize / 16 + 1;
                    tmpDataSize = nextTmpPos * 16;
                }

                //次の位置へ移動するのはただヘッダのアドレスを足すだけじゃだめ
                // data => [header(16byte)][array(Size.)][header(16byte)] ...
                currentPos += (16 + tmpDataSize);
            }

            return partDataSize;
        }

        //ファームの1から6番目のファームデータへ移動する際にはサイズを加算することに加え、ラベルのオフセットを利用して丸める必要がある
        //各ファームデータへの移動位置配列を作る
        public int[] GetFirmPosition(int[] partDataSize)
        {
            // Recomputes the same layout from the sizes alone. Part 0's data starts at 16, just
            // after the first header, and each next start adds the previous size rounded up to 16,
            // plus 16 for the header. Sizes 100 and 32 give positions 16 and 16 + 112 + 16 = 144,
            // matching the second header at 128 found by GetFirmDataSize.
            int tmpDataSize = 16;
            int regularized_size = 0;
            int[] adjustedDataSize = new int[6];
            int[] position = new int[6];

            for (int i = 0; i < 6; ++i)
            {
                position[i] = tmpDataSize;

                //ファームの正型化
                if (partDataSize[i] % 16 != 0)
                {
                    regularized_size = partDataSize[i] / 16 + 1;
                    adjustedDataSize[i] = regularized_size * 16;

                }
                else
                {
                    adjustedDataSize[i] = partDataSize[i];
                }

                //位置を加算
                tmpDataSize += (adjustedDataSize[i] + 16);
            }

            return position;
        }

        //キーボードのファームデータファイル全体から必要な部分を書き込みデータサイズ配列を使って切り出す
        public byte[][] GetFirmData(byte[] rawData, int[] position, int[] partDataSize)
        {
            // Each part is cut at its position with its unpadded size, so padding bytes are left
            // out. The array indices follow FirmType values, as Firmup uses them.
            byte[][] firmPartdata = new byte[6][];

            //データの切り出し
            for (int i = 0; i < 6; ++i)
            {
                //byte[]はクラスなので参照型
                //書き換えが行われずコピーのみの利用だが影響範囲を限定出来るのでコピーする
                firmPartdata[i] = rawData.Skip(position[i]).Take(partDataSize[i]).ToArray();
            }

            return firmPartdata;
        }

        //キーボードを初期状態に戻す
        public async Task<WriteToSYROVOResult> ReturnToInitial(
          int selectedProfileNo, KeyboardData keyboardData, KeyboardData BaseKeyboardData, KeymapData keymapData)
        {
            //強電対策
            await Task.Delay(100);

            // Resets the device, writing keymapData to all four profiles and fixed initial values
            // to the pointing stick and gesture pads. Because IsReturnToInitial is true, the tap
            // and pad values in BaseKeyboardData are not written. The manual option succeeds
            // without contacting a device.
            if (appConfigData.isUsingManualKeyboard)
            {
                return WriteToSYROVOResult.Success;
            }

            if (!Connect())
            {
                logger.Error("Can't connect any keyboards.");
                return WriteToSYROVOResult.CommunicationError;
            }

            try
            {
                logger.Info("WriteKeymap Start");

                //キーボードの書き込み前の確認
                WriteToSYROVOResult checkSameKeyboardResult = CheckSameKeyboard(keyboardData);
                if (checkSameKeyboardResult != WriteToSYROVOResult.Success)
                {
                    logger.Error("Connection Error or CheckSameKeyboard Error");
                    return checkSameKeyboardResult;
                }

                //ポインティングスティックのタッチを
                //初期値でデバイスに書き込む
                if (!SetPointingStickTapInformation(BaseKeyboardData.PointingStickTap, true))
                {
                    logger.Error("Can't Set PointingStickTapState");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //パットのタッチを
                //初期値でデバイスに書き込む
                if (!SetGesturePadInformation(BaseKeyboardData.GesturePad, true))
                {
                    logger.Error("Can't Set TouchPadState");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //Read current profile number
                int? currentProfileNo = GetCurrentProfileNo();
                if (!currentProfileNo.HasValue)
                {
                    logger.Error("Can't get current profile number");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //プロファイル1に書き込み
                if (!SetProfileNo(0) || WriteProfileToSYROVO(keymapData.Profile1) != WriteToSYROVOResult.Success)
                {
                    logger.Error("Fail to write Profile1 to the keyboard");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //プロファイル2に書き込み
                if (!SetProfileNo(1) || WriteProfileToSYROVO(keymapData.Profile2) != WriteToSYROVOResult.Success)
                {
                    logger.Error("Fail to write Profile2 to the keyboard");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //プロファイル3に書き込み
                if (!SetProfileNo(2) || WriteProfileToSYROVO(keymapData.Profile3) != WriteToSYROVOResult.Success)
                {
                    logger.Error("Fail to write Profile3 to the keyboard");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //プロファイル4に書き込み
                if (!SetProfileNo(3) || WriteProfileToSYROVO(keymapData.Profile4) != WriteToSYROVOResult.Success)
                {
                    logger.Error("Fail to write Profile4 to the keyboard");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //前回値のプロファイル番号で終了する
                if (!SetProfileNo((int)currentProfileNo))
                {
                    logger.Error(string.Format("Can't set Profile{0}", currentProfileNo.ToString()));
                    return WriteToSYROVOResult.CommunicationError;
                }

                // Any failed step before this point returns CommunicationError or the mismatch
                // result. Profiles already written stay on the device, the active profile may have
                // changed, and the finally block still disconnects.
                logger.Info("Profile Writing finished");

                return WriteToSYROVOResult.Success;
            }
            finally
            {
                Disconnect();
            }
        }

        //初期化用ユーティリティ
        WriteToSYROVOResult WriteProfileToSYROVO(ProfileData profileData)
        {
            //Normal
            if (!SetKeymap(KeymapFnKey.Normal, profileData.Normal))
            {
                // Layers are written Normal, WithFn1, WithFn2, WithFn3 into the currently selected
                // profile. The first failing layer stops the sequence, leaving earlier layers
                // written.
                logger.Error("Can't set keymap (normal)");
                return WriteToSYROVOResult.CommunicationError;
            }

            //WithFn1
            if (!SetKeymap(KeymapFnKey.WithFn1, profileData.WithFn1))
            {
                logger.Error("Can't set keymap (WithFn1)");
                return WriteToSYROVOResult.CommunicationError;
            }

            //WithFn2
            if (!SetKeymap(KeymapFnKey.WithFn2, profileData.WithFn2))
            {
                logger.Error("Can't set keymap (WithFn2)");
                return WriteToSYROVOResult.CommunicationError;
            }

            //WithFn3
            if (!SetKeymap(KeymapFnKey.WithFn3, profileData.WithFn3))
            {
                logger.Error("Can't set keymap (WithFn3)");
                return WriteToSYROVOResult.CommunicationError;
            }

            return WriteToSYROVOResult.Success;
        }

        //キーマップの書き込み
        public async Task<WriteToSYROVOResult> WriteAllKeymaps(KeymapData keymapData, KeyboardData keyboardData)
        {
            //強電対策
            await Task.Delay(300);

            // In manual mode only the in-memory model changes, by copying keymapData into
            // keyboardData.Keymap.
            if (appConfigData.isUsingManualKeyboard)
            {
                keymapData.CopyTo(keyboardData.Keymap);
                return WriteToSYROVOResult.Success;
            }

            //Connect
            if (!Connect())
            {
                logger.Error("Can't connect any keyboards.");
                return WriteToSYROVOResult.CommunicationError;
            }

            try
            {
                logger.Info("WriteKeymap Start");

                //キーボードの書き込み前の確認
                WriteToSYROVOResult checkSameKeyboardResult = CheckSameKeyboard(keyboardData);
                // Checking the type first means nothing is written to a different keyboard. The
                // stick and pad writes that follow pass false, so they keep the device's current
                // stick values and pad speeds and change only the tap and on/off flags.
                if (checkSameKeyboardResult != WriteToSYROVOResult.Success)
                {
                    logger.Error("Connection Error or CheckSameKeyboard Error");
                    return checkSameKeyboardResult;
                }

                //ポインティングスティックのタッチを書き込む
                if (!SetPointingStickTapInformation(keyboardData.PointingStickTap, false))
                {
                    logger.Error("Can't Set PointingStickTapState");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //パットのタッチを書き込む
                if (!SetGesturePadInformation(keyboardData.GesturePad, false))
                {
                    logger.Error("Can't Set TouchPadState");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //Read current profile number
                int? currentProfileNo = GetCurrentProfileNo();
                // The active profile is recorded after the pad and stick writes and before any
                // profile switch, so it can be restored at the end.
                if (!currentProfileNo.HasValue)
                {
                    logger.Error("Can't get current profile number");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //プロファイル1に書き込み
                if (!SetProfileNo(0))
                {
                    logger.Error("Can't Set profile1");
                    return WriteToSYROVOResult.CommunicationError;
                }

                // After each profile is selected, its layers are written in the order Normal,
                // WithFn1, WithFn2, WithFn3. This is the same sequence WriteProfileToSYROVO
                // performs, written out here with a log message for each profile.
                if (!SetKeymap(KeymapFnKey.Normal, keymapData.Profile1.Normal))
                {
                    logger.Error("Can't set keymap profile1 (normal)");
                    return WriteToSYROVOResult.CommunicationError;
                }
                if (!SetKeymap(KeymapFnKey.WithFn1, keymapData.Profile1.WithFn1))
                {
                    logger.Error("Can't set keymap profile1 (WithFn1)");
                    return WriteToSYROVOResult.CommunicationError;
                }
                if (!SetKeymap(KeymapFnKey.WithFn2, keymapData.Profile1.WithFn2))
                {
                    logger.Error("Can't set keymap profile1 (WithFn2)");
                    return WriteToSYROVOResult.CommunicationError;
                }
                if (!SetKeymap(KeymapFnKey.WithFn3, keymapData.Profile1.WithFn3))
                {
                    logger.Error("Can't set keymap profile1 (WithFn3)");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //プロファイル2に書き込み
                if (!SetProfileNo(1))
                {
                    logger.Error("Can't Set profile2");
                    return WriteToSYROVOResult.CommunicationError;
                }
                if (!SetKeymap(KeymapFnKey.Normal, keymapData.Profile2.Normal))
                {
                    logger.Error("Can't set keymap profile2 (normal)");
                    return WriteToSYROVOResult.CommunicationError;
                }

                if (!SetKeymap(KeymapFnKey.WithFn1, keymapData.Profile2.WithFn1))
                {
                    logger.Error("Can't set keymap profile2 (WithFn1)");
                    return WriteToSYROVOResult.CommunicationError;
                }
                if (!SetKeymap(KeymapFnKey.WithFn2, keymapData.Profile2.WithFn2))
                {
                    logger.Error("Can't set keymap profile2 (WithFn2)");
                    return WriteToSYROVOResult.CommunicationError;
                }
                if (!SetKeymap(KeymapFnKey.WithFn3, keymapData.Profile2.WithFn3))
                {
                    logger.Error("Can't set keymap profile2 (WithFn3)");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //プロファイル3に書き込み
                if (!SetProfileNo(2))
                {
                    logger.Error("Can't Set profile3");
                    return WriteToSYROVOResult.CommunicationError;
                }

                if (!SetKeymap(KeymapFnKey.Normal, keymapData.Profile3.Normal))
                {
                    logger.Error("Can't set keymap profile3 (normal)");
                    return WriteToSYROVOResult.CommunicationError;
                }
                if (!SetKeymap(KeymapFnKey.WithFn1, keymapData.Profile3.WithFn1))
                {
                    logger.Error("Can't set keymap profile3 (WithFn1)");
                    return WriteToSYROVOResult.CommunicationError;
                }
                if (!SetKeymap(KeymapFnKey.WithFn2, keymapData.Profile3.WithFn2))
                {
                    logger.Error("Can't set keymap profile3 (WithFn2)");
                    return WriteToSYROVOResult.CommunicationError;
                }
                if (!SetKeymap(KeymapFnKey.WithFn3, keymapData.Profile3.WithFn3))
                {
                    logger.Error("Can't set keymap profile3 (WithFn3)");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //プロファイル4に書き込み
                if (!SetProfileNo(3))
                {
                    logger.Error("Can't Set profile4");
                    return WriteToSYROVOResult.CommunicationError;
                }

                if (!SetKeymap(KeymapFnKey.Normal, keymapData.Profile4.Normal))
                {
                    logger.Error("Can't set keymap profile4 (normal)");
                    return WriteToSYROVOResult.CommunicationError;
                }

                if (!SetKeymap(KeymapFnKey.WithFn1, keymapData.Profile4.WithFn1))
                {
                    logger.Error("Can't set keymap profile4 (WithFn1)");
                    return WriteToSYROVOResult.CommunicationError;
                }

                if (!SetKeymap(KeymapFnKey.WithFn2, keymapData.Profile4.WithFn2))
                {
                    logger.Error("Can't set keymap profile4 (WithFn2)");
                    return WriteToSYROVOResult.CommunicationError;
                }

                if (!SetKeymap(KeymapFnKey.WithFn3, keymapData.Profile4.WithFn3))
                {
                    logger.Error("Can't set keymap profile4 (WithFn3)");
                    return WriteToSYROVOResult.CommunicationError;
                }

                //前回値のプロファイル番号で終了する
                if (!SetProfileNo((int)currentProfileNo))
                {
                    logger.Error(string.Format("Can't set Profile{0}", currentProfileNo.ToString()));
                    return WriteToSYROVOResult.CommunicationError;
                }

                logger.Info("OK");

                // The in-memory model is updated only after every write and the profile restore
                // have succeeded. On any earlier failure keyboardData.Keymap keeps its old
                // contents, even though some profiles on the device may already have been
                // rewritten.
                keymapData.CopyTo(keyboardData.Keymap);

                return WriteToSYROVOResult.Success;
            }
            finally
            {
                Disconnect();
            }
        }
    }
}
