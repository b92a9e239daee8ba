namespace PelreNor.Models
{
    /// <summary>
    /// 現在の言語モード
    /// </summary>
    public enum SystemLocaleEnum
    {
        /// <summary>
        /// 日本
        /// </summary>
        Japan,
        /// <summary>
        /// その他
        /// </summary>
        OtherCountries
    }
}
