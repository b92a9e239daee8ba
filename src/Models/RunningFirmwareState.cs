namespace PelreNor.Models {
    /// <summary>
    /// キーボードに入っているファームウェア状態
    /// </summary>
    public enum RunningFirmwareState {
        /// <summary>
        /// アプリケーション
        /// </summary>
        AppFirmware,
        /// <summary>
        /// ブートローダー
        /// </summary>
        BootFirmware
    }
}
