namespace PelreNor.Models {
    /// <summary>
    /// ロギングレベル
    /// </summary>
    public enum LogLevel {
        /// <summary>
        /// 通常
        /// </summary>
        Normal,
        /// <summary>
        /// デバッグ
        /// </summary>
        Debug
    }
}
