/*
 * Holds one firmware image that is read in full ahead of time: its version, prefix bytes, target
 * keyboard kind, size, raw bytes and source path. ToString turns these into a one-line summary for
 * logging.
 */
using System;
using System.Text;

namespace PelreNor.Models
{
    /// <summary>
    /// ファームウェのダンプクラス
    /// </summary>
    public class FirmData
    {
        /// <summary>
        /// ファームウェアのバージョン
        /// </summary>
        public string FirmVersion;

        /// <summary>
        /// ファームウェアのプリフィックス情報
        /// </summary>
        public byte[] FWPrefix;

        /// <summary>
        /// このファームを適用可能なキーボードの種別
        /// </summary>
        public string AppliableKeyboard;

        /// <summary>
        /// ファームウェアのサイズ
        /// </summary>
        public uint FirmSize;

        /// <summary>
        /// ファームのRow Dataの生存期間がわからないので、起動時に全部読み込んでバッファに保持しておく。
        /// </summary>
        public byte[] FirmRawData;

        /// <summary>
        /// ファイルのパス
        /// </summary>
        public string FilePath; // ファイルパス情報

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // The raw firmware bytes are left out of the summary. Only the metadata fields are
            // written.
            builder.Append("FirmData :{ ");
            builder.AppendFormat("FirmVersion : {0}, ", FirmVersion);
            // BitConverter.ToString writes the prefix as hyphen-separated hex pairs; for example
            // {0x1A, 0x2B} becomes "1A-2B". It throws if FWPrefix is null, so set FWPrefix before
            // calling ToString.
            builder.AppendFormat("MCUSuffix : {0}, ", BitConverter.ToString(FWPrefix));
            builder.AppendFormat("AppliableKeyboard : {0}, ", AppliableKeyboard);
            builder.AppendFormat("FirmSize : {0}, ", FirmSize);
            builder.AppendFormat("FilePath : {0}, ", FilePath);
            builder.Append("}");

            return builder.ToString();
        }
    }
}
