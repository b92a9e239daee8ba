using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using PelreNor.Views;

namespace PelreNor.Models
{
    /// <summary>
    /// Hands out the key controls and the key label images, keeping each label image by its path.
    /// </summary>
    public class ResourceManager
    {
        private readonly IIOManager ioManager;
        private readonly Dictionary<string, ImageSource> keyImages = new Dictionary<string, ImageSource>();

        public ResourceManager(IIOManager ioManager)
        {
            this.ioManager = ioManager;
        }

        /// <summary>Empties the label images kept so far.</summary>
        public void PrepareKeyCache()
        {
            keyImages.Clear();
        }

        /// <summary>
        /// The label of a key, kept under the path ToolUtility.GetKeyImagePath gives for it. The label
        /// art is missing: the blank placeholder stands for every key's label.
        /// </summary>
        public ImageSource GetKeyImage(int usageId, KeyboardColorType keyboardColorType, KeyboardLayoutType keyboardLayoutType, double width, bool isShortCut)
        {
            var path = ToolUtility.GetKeyImagePath(usageId, keyboardColorType, keyboardLayoutType, width, isShortCut);
            if (!keyImages.TryGetValue(path, out var image))
            {
                image = ioManager.LoadResrouceFileAsBitmapImage(ConstDefinition.BlankImage);
                keyImages[path] = image;
            }
            return image;
        }

        /// <summary>
        /// The assign key for the key number: the one already in the panel, taken out so that the
        /// caller can add it again, or a new one. The caller sets the key's KeyNumber, if any.
        /// </summary>
        public AssignKey GetAssignKey(int keyNumber, UIElementCollection children)
        {
            return TakeOut(children.OfType<AssignKey>(), keyNumber, children) ?? new AssignKey { Tag = keyNumber };
        }

        /// <summary>
        /// The virtual key for the key number: the one already in the panel, taken out so that the
        /// caller can add it again, or a new one. The caller sets the key's KeyNumber.
        /// </summary>
        public VirtualKey GetVirtualKey(int keyNumber, UIElementCollection children)
        {
            return TakeOut(children.OfType<VirtualKey>(), keyNumber, children) ?? new VirtualKey { Tag = keyNumber };
        }

        private static T TakeOut<T>(IEnumerable<T> keys, int keyNumber, UIElementCollection children) where T : UserControl
        {
            var key = keys.FirstOrDefault(candidate => Equals(candidate.Tag, keyNumber));
            if (key != null)
            {
                children.Remove(key);
            }
            return key;
        }
    }
}
