namespace PelreNor.Models {
    /// <summary>
    /// キーボードシリーズ
    /// </summary>
    public enum KeyboardSeries {
        /// <summary>
        /// SYROVO Studio
        /// </summary>
        SYROVO_SYROVOStudio,
    }
}
