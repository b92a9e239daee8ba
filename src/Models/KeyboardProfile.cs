namespace PelreNor.Models {
    /// <summary>
    /// キーボードのプロファイル種別
    /// </summary>
    public enum KeyboardProfile {
        /// <summary>
        /// プロファイル1
        /// </summary>
        Profile1,
        /// <summary>
        /// プロファイル2
        /// </summary>
        Profile2,
        /// <summary>
        /// プロファイル3
        /// </summary>
        Profile3,
        /// <summary>
        /// プロファイル4
        /// </summary>
        Profile4,
    }
}
