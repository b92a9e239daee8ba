using System.ComponentModel;

namespace PelreNor.Models.Definitions
{
    /// <summary>
    /// Settings of a keymap file holding one profile: the fields of ConfigData, with one profile in
    /// place of the four.
    /// </summary>
    public class SingleProfileConfigData : ConfigData
    {
        [DefaultValue(null)]
        public new SingleProfileKeymapData Keymap = new SingleProfileKeymapData();
    }

    /// <summary>
    /// The one profile of a single-profile keymap file.
    /// </summary>
    public class SingleProfileKeymapData
    {
        public ProfileData Profile = new ProfileData();
    }
}
