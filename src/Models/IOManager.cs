using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace PelreNor.Models
{
    /// <summary>
    /// Reads files from disk and resources from the program's assembly (pack URIs).
    /// </summary>
    public class IOManager : IIOManager
    {
        public string LoadFileAsString(string filepath)
        {
            return File.ReadAllText(filepath);
        }

        public string LoadResourceFileAsString(string uri)
        {
            using (var reader = new StreamReader(Application.GetResourceStream(new Uri(uri)).Stream))
            {
                return reader.ReadToEnd();
            }
        }

        public BitmapImage LoadResrouceFileAsBitmapImage(string uri)
        {
            return new BitmapImage(new Uri(uri));
        }

        public byte[] LoadFileAsBytes(string filepath)
        {
            return File.ReadAllBytes(filepath);
        }
    }
}
