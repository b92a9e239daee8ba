using System.Runtime.CompilerServices;

namespace PelreNor.Models {
    /// <summary>
    /// ログを扱うクラスのインタフェースです。
    /// </summary>
    public interface ILogger {

        /// <summary>
        /// Debug出力ログを書き込みます。
        /// </summary>
        /// <param name="message">メッセージ。</param>
        /// <param name="methodName">メソッド名</param>
        /// <param name="path">パス</param>
        /// <param name="numberOfLine">行番号</param>
        void Debug(string message, [CallerMemberName]string methodName = "", [CallerFilePath]string path = "", [CallerLineNumber]int numberOfLine = 0);

        /// <summary>
        /// Info出力ログを書き込みます。
        /// </summary>
        /// <param name="message">メッセージ。</param>
        /// <param name="methodName">メソッド名</param>
        /// <param name="path">パス</param>
        /// <param name="numberOfLine">行番号</param>
        void Info(string message, [CallerMemberName]string methodName = "", [CallerFilePath]string path = "", [CallerLineNumber]int numberOfLine = 0);

        /// <summary>
        /// Error出力ログを書き込みます。
        /// </summary>
        /// <param name="message">メッセージ。</param>
        /// <param name="methodName">メソッド名</param>
        /// <param name="path">パス</param>
        /// <param name="numberOfLine">行番号</param>
        void Error(string message, [CallerMemberName]string methodName = "", [CallerFilePath]string path = "", [CallerLineNumber]int numberOfLine = 0);

        /// <summary>
        /// エラーログを書き込みます。
        /// </summary>
        /// <param name="exception">例外。</param>
        /// <param name="methodName">メソッド名</param>
        /// <param name="path">パス</param>
        /// <param name="numberOfLine">行番号</param>
        void ErrorByException(System.Exception exception, [CallerMemberName]string methodName = "", [CallerFilePath]string path = "", [CallerLineNumber]int numberOfLine = 0);

        /// <summary>
        /// ロギングレベルを設定します。
        /// </summary>
        /// <param name="logLevel">レベル</param>
        void SetLogLevel(LogLevel logLevel);
    }
}
