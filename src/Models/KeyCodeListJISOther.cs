namespace PelreNor.Models
{
    /// <summary>
    /// JISキーボードのその他のキーコード(HIDのUsage ID)
    /// </summary>
    public enum KeyCodeListJISOther
    {
        MediaMute = 0x7F,
        MediaVolumeUp = 0x80,
        MediaVolumeDowm = 0x81,
    }
}
