namespace PelreNor.Models {
    /// <summary>
    /// キーボードレイアウトタイプ名
    /// </summary>
    public enum KeyboardLayoutTypeName {
        /// <summary>
        /// ハイフンが上アンダースコアが下のJapanese
        /// </summary>
        Japanese,
        /// <summary>
        /// ハイフンがアンダースコアが上のEnglish
        /// </summary>
        English,
    }
}
