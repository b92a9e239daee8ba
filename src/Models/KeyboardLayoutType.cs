namespace PelreNor.Models {
    /// <summary>
    /// キーボードレイアウトタイプ
    /// </summary>
    public enum KeyboardLayoutType {
        /// <summary>
        /// ハイフンが上アンダースコアが下のJapanese
        /// </summary>
        Japanese,
        /// <summary>
        /// ハイフンがアンダースコアが上のEnglish
        /// </summary>
        English
    }
}
