namespace PelreNor.Models
{
    /// <summary>
    /// キーボードを接続した際に取得しに行く情報を保持するクラス。
    /// </summary>
    public class GetKeyboardInformationDataclass
    {
        /// <summary>
        /// キーボード型番
        /// </summary>
        public string KeyboardName = null;

        /// <summary>
        /// キーボードバージョン
        /// </summary>
        public string KeyboardVersion = null;

        /// <summary>
        /// キーボードのタイプナンバー(型名)
        /// </summary>
        public string TypeNumber = null;

        /// <summary>
        /// キーボードファームウェアのバージョン
        /// </summary>
        public string FirmVersion = null;

        /// <summary>
        /// キーボードのシリアルナンバー
        /// </summary>
        public string KeyboardSerialNumber = null;

        /// <summary>
        /// キーボードポインティングスティックのタップ設定
        /// </summary>
        public bool PointingStickTap = false;
    }
}
