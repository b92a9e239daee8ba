namespace PelreNor.Models {

    /// <summary>
    /// キーマップ画面の画面状態
    /// </summary>
    public enum KeymapPageState {
        /// <summary>
        /// 通常
        /// </summary>
        Normal,
        /// <summary>
        /// キー割り当てリストビューの仮想キーのいずれかをクリック
        /// </summary>
        ClickedVirtualKey,
        /// <summary>
        /// キー配置プレビューで割り当てキーをクリック
        /// </summary>
        ClickedAssignKey,
    }
}
