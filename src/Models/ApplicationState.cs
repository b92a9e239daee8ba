namespace PelreNor.Models {
    /// <summary>
    /// アプリケーションの状態
    /// </summary>
    public enum ApplicationState {
        /// <summary>
        /// 開いている状態
        /// </summary>
        Open,
        /// <summary>
        /// 閉じた状態
        /// </summary>
        Close
    }
}
