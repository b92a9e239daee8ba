/*
 * Prism event that hands subscribers the data behind the virtual keyboard's keycaps: keyboard
 * data, a profile keymap, display properties and a bootloader recovery mode flag. The three
 * objects are stored by reference, so subscribers and the publisher share the same instances and
 * later edits are visible to both.
 */
using PelreNor.Models;
using PelreNor.Models.Definitions;
using Prism.Events;

namespace PelreNor.Events
{
    /// <summary>
    /// 仮想キーボードのキーキャップを変更するイベント
    /// </summary>
    public class UpdateVirtualKeyboardEvent : PubSubEvent<UpdateVirtualKeyboardEventEntity>
    {
    }

    public class UpdateVirtualKeyboardEventEntity
    {
        public bool isBootloaderRecoveryMode;

        public KeyboardData keyboardData;

        public ProfileData profilekeymapData;

        public PropertyData propertyData;

        /// <summary>
        /// The recovery flag comes last in the parameter list but is assigned first; the order does
        /// not matter, since each assignment is independent of the others.
        /// </summary>
        public UpdateVirtualKeyboardEventEntity(KeyboardData keyboardData, ProfileData profilekeymapData, PropertyData propertyData, bool IsBootloaderRecoveryMode)
        {
            this.isBootloaderRecoveryMode = IsBootloaderRecoveryMode;
            this.keyboardData = keyboardData;
            this.profilekeymapData = profilekeymapData;
            this.propertyData = propertyData;
        }
    }
}
