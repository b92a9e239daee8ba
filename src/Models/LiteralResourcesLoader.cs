using System;
using System.IO;
using Newtonsoft.Json;

namespace PelreNor.Models
{
    /// <summary>
    /// Settings shipped with the program in LiteralResources.json, next to it: the keyboard's USB ids,
    /// the USB timeout and the web addresses.
    /// </summary>
    public class LiteralResourcesLoader
    {
        public const string FileName = "LiteralResources.json";

        public int VendorId { get; set; }

        /// <summary>Product ids of the keyboards and of their bootloaders.</summary>
        public int[] ProductIds { get; set; }

        /// <summary>Part of the device path that picks the keymap interface.</summary>
        public string HardwareIdPattern { get; set; }

        /// <summary>Milliseconds to wait for one report to be sent or received.</summary>
        public int TimeoutTimeForUSBCommunication { get; set; }

        public string HelpUrl { get; set; }

        /// <summary>Where a newer keymap tool can be downloaded.</summary>
        public string KeymapUpdateUrl { get; set; }

        /// <summary>Where a newer firmware can be downloaded.</summary>
        public string FirmUpdateUrl { get; set; }

        /// <summary>Address of the update manifest, which names the latest versions.</summary>
        public string UpdateCheckUrl { get; set; }

        public LiteralResourcesLoader()
        {
            try
            {
                JsonConvert.PopulateObject(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName)), this);
            }
            catch (Exception e) when (e is IOException || e is JsonException)
            {
                throw new Definitions.EnvironmentBrokenException(FileName + " is not found or broken");
            }
        }
    }
}
