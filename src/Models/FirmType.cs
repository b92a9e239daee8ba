namespace PelreNor.Models {
    /// <summary>
    /// ファームの種類
    /// </summary>
    public enum FirmType {
        /// <summary>
        /// EduK MCU
        /// </summary>
        MCU,
        /// <summary>
        /// EduK BT
        /// </summary>
        BT,
        /// <summary>
        /// SYROVO Studio TouchPad1
        /// </summary>
        TouchPad1,
        /// <summary>
        /// SYROVO Studio TouchPad2
        /// </summary>
        TouchPad2,
        /// <summary>
        /// SYROVO Studio TouchPad3
        /// </summary>
        TouchPad3,
        /// <summary>
        /// SYROVO Studio TouchPad4
        /// </summary>
        TouchPad4
    }
}
