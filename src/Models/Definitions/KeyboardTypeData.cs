/*
 * Plain record describing one keyboard model's identity, layout, color and firmware details; every
 * field is public and stays at its type default until a caller fills it.
 */
namespace PelreNor.Models.Definitions
{
    public class KeyboardTypeData
    {
        public string typeNumber;
        public KeyboardLayoutType layoutType;
        public KeyboardColorType colorType;
        public KeyboardSeries series;
        public KeyboardLayoutTypeName layoutTypeName;
        public string postfix;
        public bool isKeymapChangeable;
        public string firmTypeNumber;
        public int firmDataSize;
    }
}
