namespace PelreNor.Models {
    /// <summary>
    /// Fnモード
    /// </summary>
    public enum FnMode {
        /// <summary>
        /// 通常モード
        /// </summary>
        Normal,
        /// <summary>
        /// Fn1モード
        /// </summary>
        WithFn1,
        /// <summary>
        /// Fn2モード
        /// </summary>
        WithFn2,
        /// <summary>
        /// Fn3モード
        /// </summary>
        WithFn3
    }
}
