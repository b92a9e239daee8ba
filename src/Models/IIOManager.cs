using System.Windows.Media.Imaging;

namespace PelreNor.Models {

    /// <summary>
    /// バイナリ、テキストファイル等の入出力をするインタフェースを提供するクラスです。
    /// </summary>
    public interface IIOManager {
        /// <summary>
        /// ファイルをロードし、文字列で返します。
        /// </summary>
        /// <param name="filepath">ロードするファイル</param>
        /// <returns>ファイルを文字列にしたオブジェクト</returns>
        string LoadFileAsString(string filepath);

        /// <summary>
        /// 指定したURI(Resources内のファイルが対象）をロードし、文字列で返します。
        /// </summary>
        /// <param name="uri">指定したURI</param>
        /// <returns>ファイルを文字列にしたオブジェクト</returns>
        string LoadResourceFileAsString(string uri);

        /// <summary>
        /// 指定したURI(Resources内のファイルが対象）をロードし、BitmapImageで返します。
        /// </summary>
        /// <param name="uri">指定したURI</param>
        /// <returns>ファイルをBitmapImageにしたオブジェクト</returns>
        BitmapImage LoadResrouceFileAsBitmapImage(string uri);

        /// <summary>
        /// ファイルをロードし、バイト配列で返します。
        /// </summary>
        /// <param name="filepath">ロードするファイル</param>
        /// <returns>ファイルをバイト配列にしたオブジェクト</returns>
        byte[] LoadFileAsBytes(string filepath);

    }
}
