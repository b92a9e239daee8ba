namespace PelreNor.Models
{
    /// <summary>
    /// アップデート確認結果
    /// </summary>
    public enum UpdateCheckingResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// インターネットエラー
        /// </summary>
        InternetError,
        /// <summary>
        /// プロキシ認証エラー
        /// </summary>
        ProxyAuthenticationError
    }
}
