namespace PelreNor.Models
{
    /// <summary>
    /// キーボードカラータイプ
    /// </summary>
    public enum KeyboardColorType
    {
        /// <summary>
        /// 白
        /// </summary>
        White,
        /// <summary>
        /// 黒
        /// </summary>
        Black
    }
}
