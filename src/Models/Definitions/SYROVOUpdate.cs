/*
 * Holds two string-to-string maps, one for the keymap tool and one for firmware.
 */
using System.Collections.Generic;

namespace PelreNor.Models.Definitions
{
    public class SYROVOUpdate
    {
        public Dictionary<string, string> keymapTool;
        public Dictionary<string, string> firmware;
    }
}
