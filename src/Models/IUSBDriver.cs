namespace PelreNor.Models {
    /// <summary>
    /// USB接続を管理するクラスのインタフェースです。
    /// </summary>
    public interface IUSBDriver {
        /// <summary>
        /// キーボードに接続中かどうかを取得します。
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// キーボードへ接続します。
        /// </summary>
        /// <param name="vendorId">ベンダーID</param>
        /// <param name="productIds">プロダクトID</param>
        /// <param name="pattern">キーボードのデバイスパス</param>
        /// <returns>true:接続成功</returns>
        bool Connect(int vendorId, int[] productIds, string pattern);

        /// <summary>
        /// キーボードへの接続を切断します。
        /// </summary>
        void Disconnect();

        /// <summary>
        /// キーボードへデータを送信します。
        /// </summary>
        /// <param name="sendData">送信するデータ</param>
        /// <param name="timeout">タイムアウト</param>
        /// <returns>送信したバイト数</returns>
        int Send(byte[] sendData, int timeout);

        /// <summary>
        /// キーボードからデータを受信します。
        /// 対象製品IDのデータが受信出来るまで、ブロックします。
        /// </summary>
        /// <param name="timeout">タイムアウト</param>
        /// <param name="id">対象製品ID</param>
        /// <returns>受信したデータ</returns>
        byte[] Receive(int timeout, string id);

        /// <summary>
        /// キーボードと接続中のプロダクトIDを取得します。
        /// </summary>
        short ConnectedProductId { get; }
    }
}
