namespace PelreNor.Models
{
    /// <summary>
    /// キーボードへの書き込み結果
    /// </summary>
    public enum WriteToSYROVOResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// MCUファームアップ失敗
        /// </summary>
        MCUFirmUpFailed,
        /// <summary>
        /// キーボード不整合エラー
        /// </summary>
        KeyboardMismatchError,
        /// <summary>
        /// 通信エラー
        /// </summary>
        CommunicationError,
        /// <summary>
        /// 再起動が必要なエラー
        /// </summary>
        NeedToRestartError
    }
}
