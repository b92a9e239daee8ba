namespace PelreNor.Models {
    /// <summary>
    /// メッセージウィンドウを表示するクラスのインタフェース
    /// </summary>
    public interface IMessageWindowGenerator {
        /// <summary>
        /// 開くファイルダイアログを表示する
        /// </summary>
        /// <returns>開くファイルのパス</returns>
        string ShowOpenFileDialog(string filter);

        /// <summary>
        /// 名前を付けて保存ダイアログを表示する
        /// </summary>
        /// <param name="filter">保存するファイルの型</param>
        /// <param name="defaultFilename">保存するデフォルトファイル名</param>
        /// <returns>保存するファイルのパス</returns>
        string ShowSaveFileDialog(string filter, string defaultFilename);

        /// <summary>
        /// キー配置を表示する
        /// </summary>
        void ShowHelp();

        /// <summary>
        /// メッセージ1001を表示する
        /// </summary>
        MessageWindowResult ShowMessage1001();

        /// <summary>
        /// メッセージ1002を表示する。
        /// </summary>
        MessageWindowResult ShowMessage1002();

        /// <summary>
        /// メッセージ1003を表示する。
        /// </summary>
        MessageWindowResult ShowMessage1003();

        /// <summary>
        /// メッセージ1004を表示する。
        /// </summary>
        MessageWindowResult ShowMessage1004();

        /// <summary>
        /// メッセージ1005を表示する。
        /// </summary>
        MessageWindowResult ShowMessage1005();

        /// <summary>
        /// メッセージ1006を表示する。
        /// </summary>
        MessageWindowResult ShowMessage1006();

        /// <summary>
        /// メッセージ1007を表示する
        /// </summary>
        MessageWindowResult ShowMessage1007();

        /// <summary>
        /// メッセージ1008を表示する
        /// </summary>
        MessageWindowResult ShowMessage1008();

        /// <summary>
        /// メッセージ1009を表示する
        /// </summary>
        MessageWindowResult ShowMessage1009();

        /// <summary>
        /// メッセージ1010を表示する
        /// </summary>
        MessageWindowResult ShowMessage1010();

        /// <summary>
        /// メッセージ1011を表示する
        /// </summary>
        MessageWindowResult ShowMessage1011();

        /// <summary>
        /// メッセージ1012を表示する
        /// </summary>
        MessageWindowResult ShowMessage1012();

        /// <summary>
        /// メッセージ1013を表示する。
        /// </summary>
        MessageWindowResult ShowMessage1013();

        /// <summary>
        /// メッセージ1014を表示する。
        /// </summary>
        MessageWindowResult ShowMessage1014();

        /// <summary>
        /// メッセージ1015を表示する。
        /// </summary>
        MessageWindowResult ShowMessage1015();

        /// <summary>
        /// メッセージ1016を表示する。
        /// </summary>
        MessageWindowResult ShowMessage1016();

        /// <summary>
        /// メッセージ1017を表示する
        /// </summary>
        /// <param name="typeNumber">キータイプ番号</param>
        MessageWindowResult ShowMessage1017(string typeNumber);

        /// <summary>
        /// メッセージ9001を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9001();

        /// <summary>
        /// メッセージ9002を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9002();

        /// <summary>
        /// メッセージ9003を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9003();

        /// <summary>
        /// メッセージ9004を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9004();

        /// <summary>
        /// メッセージ9005を表示する。
        /// </summary>
        /// <param name="keyboardLayoutType">キーボードレイアウトタイプ</param>
        MessageWindowResult ShowMessage9005(KeyboardLayoutType keyboardLayoutType);

        /// <summary>
        /// メッセージ9006を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9006();

        /// <summary>
        /// メッセージ9007を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9007();

        /// <summary>
        /// メッセージ9008を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9008();

        /// <summary>
        /// メッセージ9009を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9009();

        /// <summary>
        /// メッセージ9010を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9010();

        /// <summary>
        /// メッセージ9011を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9011();

        /// <summary>
        /// メッセージ9012を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9012();

        /// <summary>
        /// メッセージ9014を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9014();

        /// <summary>
        /// メッセージ9015を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9015();

        /// <summary>
        /// メッセージ9016を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9016();

        /// <summary>
        /// メッセージ9017を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9017();

        /// <summary>
        /// メッセージ9018を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9018();

        /// <summary>
        /// メッセージ9019を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9019();

        /// <summary>
        /// メッセージ9020を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9020();

        /// <summary>
        /// メッセージ9021を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9021();

        /// <summary>
        /// メッセージ9022を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9022();

        /// <summary>
        /// メッセージ9023を表示する。
        /// </summary>
        MessageWindowResult ShowMessage9023();
    }
}
