namespace PelreNor.Models {

    /// <summary>
    /// キーマップ画面Fnキーの状態
    /// </summary>
    public enum KeymapFnKey {
        /// <summary>
        /// 通常
        /// </summary>
        Normal,
        /// <summary>
        /// Fn1
        /// </summary>
        WithFn1,
        /// <summary>
        /// Fn2
        /// </summary>
        WithFn2,
        /// <summary>
        /// Fn3
        /// </summary>
        WithFn3,
    }
}
