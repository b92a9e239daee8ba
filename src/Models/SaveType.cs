namespace PelreNor.Models {
    /// <summary>
    /// 保存する際に対象となるプロファイルの状態
    /// </summary>
    public enum SaveType {
        /// <summary>
        /// 全て
        /// </summary>
        All,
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
