namespace PelreNor.Models {
    /// <summary>
    /// メッセージウィンドウの結果
    /// </summary>
    public enum MessageWindowResult {
        /// <summary>
        /// 左のボタンを押下
        /// </summary>
        Left,
        /// <summary>
        /// 真ん中のボタンを押下
        /// </summary>
        Center,
        /// <summary>
        /// 右のボタン又は閉じるを押下
        /// </summary>
        RightOrClose
    }
}
