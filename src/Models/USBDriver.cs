using System;
using System.IO;
using System.Linq;
using HidSharp;

namespace PelreNor.Models
{
    /// <summary>
    /// キーボードとUSB HIDで通信するクラスです。
    /// </summary>
    public class USBDriver : IUSBDriver
    {
        private HidStream stream;

        public bool IsConnected => stream != null;

        public short ConnectedProductId { get; private set; } = -1;

        /// <summary>
        /// Opens the first HID device with the vendor id, one of the product ids and a device path
        /// containing the pattern (case is ignored). A device already open is closed first.
        /// </summary>
        public bool Connect(int vendorId, int[] productIds, string pattern)
        {
            Disconnect();
            var device = DeviceList.Local.GetHidDevices(vendorId).FirstOrDefault(hidDevice =>
                productIds.Contains(hidDevice.ProductID) && hidDevice.DevicePath.ToLowerInvariant().Contains(pattern.ToLowerInvariant()));
            if (device == null || !device.TryOpen(out stream))
            {
                return false;
            }
            ConnectedProductId = (short)device.ProductID;
            return true;
        }

        public void Disconnect()
        {
            stream?.Dispose();
            stream = null;
        }

        /// <summary>
        /// Writes one report, its first byte the report id. Returns the bytes written, or -1 when
        /// the device is not open or refuses the report; TimeoutException when the timeout passes.
        /// </summary>
        public int Send(byte[] sendData, int timeout)
        {
            if (stream == null)
            {
                return -1;
            }
            try
            {
                stream.WriteTimeout = timeout;
                stream.Write(sendData, 0, sendData.Length);
                return sendData.Length;
            }
            catch (IOException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Reads the next report, its first byte the report id. Null when the device is not open or
        /// fails; TimeoutException when no report comes within the timeout.
        /// </summary>
        public byte[] Receive(int timeout, string id)
        {
            if (stream == null)
            {
                return null;
            }
            try
            {
                stream.ReadTimeout = timeout;
                return stream.Read();
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
