/*
 * Shows the application's dialogs through one service: the standard Win32 open and save file
 * pickers, a launch of the online help address, and a family of numbered message windows. Each
 * ShowMessage method follows the same order: resolve a Views.MessageWindow from the injected Unity
 * container, fill its message, button labels and sometimes an icon path from Properties.Resources
 * and ConstDefinition, block in ShowDialog until the user closes it, then return the window's
 * Result. Every 9000-series method sets the alert icon, while in the 1000-series only
 * ShowMessage1010 sets an icon. The container and the help-address source given at construction
 * are the only state.
 */
using System.Diagnostics;
using Microsoft.Win32;
using Unity;

namespace PelreNor.Models
{
    /// <summary>
    /// メッセージウィンドウテキスト表示用管理クラス
    /// </summary>
    public class MessageWindowGenerator : IMessageWindowGenerator
    {
        /// <summary>
        /// Source of every message window. Each ShowMessage call resolves its Views.MessageWindow
        /// here just before filling it in, so the way that type is registered in the container
        /// decides whether a call gets a fresh window or a shared one.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Used only for HelpUrl in ShowHelp; none of the message windows read from it.
        /// </summary>
        private readonly LiteralResourcesLoader literalResources;

        /// <summary>
        /// Both dependencies are stored as given with no null check, so a null argument only shows
        /// up later as a NullReferenceException inside the first method that uses it.
        /// </summary>
        public MessageWindowGenerator(IUnityContainer container, LiteralResourcesLoader literalResources)
        {
            this.container = container;
            this.literalResources = literalResources;
        }

        /// <summary>
        /// 指定した条件でファイルを開くダイアログを生成する
        /// </summary>
        /// <param name="filter">ファイルの条件</param>
        /// <returns>読み込むファイル</returns>
        public string ShowOpenFileDialog(string filter)
        {

            // A new OpenFileDialog is built on each call, so this class keeps no picker state
            // between calls; filter must follow the pipe-separated pattern such as "Text|*.txt",
            // or the Filter setter throws ArgumentException.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = filter;

            // ShowDialog returns a nullable bool; comparing with true treats both false and null
            // as no selection and falls through to the empty result.
            if (ofd.ShowDialog() == true)
            {
                return ofd.FileName;
            }
            // Cancellation is reported as an empty string rather than null, so callers must test
            // for "" or use string.IsNullOrEmpty before opening the path.
            return "";
        }

        /// <summary>
        /// 指定した条件でファイルを保存するダイアログを生成する
        /// </summary>
        /// <param name="filter">ファイルの条件</param>
        /// <returns>保存するファイル</returns>
        public string ShowSaveFileDialog(string filter, string defaultFilename)
        {
            // FileName is preset to defaultFilename so the picker opens with that name already
            // filled in; the same filter syntax rule as ShowOpenFileDialog applies.
            var dialog = new SaveFileDialog
            {
                Filter = filter,
                FileName = defaultFilename
            };

            // A cancelled dialog yields the same empty-string result as ShowOpenFileDialog;
            // otherwise the full path the user confirmed is returned.
            if (dialog.ShowDialog() == false)
            {
                return "";
            }
            return dialog.FileName;
        }

        /// <summary>
        /// オンラインヘルプを起動する
        /// </summary>
        public void ShowHelp()
        {
            // HelpUrl is read at call time and handed straight to Process.Start; nothing here
            // catches a launch failure, so any exception it raises reaches the caller.
            Process.Start(literalResources.HelpUrl);
        }

        #region ver1000メッセージウィンドウ
        /// <summary>
        /// ver100メッセージウィンドウ生成 キーマップのHHKBへの書き込み確認メッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage1001()
        {
            // Template for every ShowMessage method: resolve, set text, show modally, read Result.
            // This one fills all three button labels, giving the user three choices, so the caller
            // must be ready to branch on each result those buttons can produce.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.KeymapPage_WritingSYROVO_Confilmation_DetailLabel;
            window.LeftButtonLabel = Properties.Resources.KeymapPage_WritingSYROVO_Confilmation_LeftButtonLabel;
            window.CenterButtonLabel = Properties.Resources.KeymapPage_WritingSYROVO_Confilmation_CenterButtonLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_WritingSYROVO_Confilmation_RightButtonLabel;
            // ShowDialog blocks until the window closes, and Result is read only afterwards, so it
            // reflects how the user left the window rather than a value set before showing.
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ver100メッセージウィンドウ生成 HHKBへの書き込み確認メッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage1002()
        {
            // Built like ShowMessage1001 but with no left label, so only the center and right
            // buttons get text and the caller branches between two answers.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.FirmupPage_WritingSYROVO_Confilmation_DetailLabel;
            window.CenterButtonLabel = Properties.Resources.FirmupPage_WritingSYROVO_Confilmation_CenterButtonLabel;
            window.RightButtonLabel = Properties.Resources.FirmupPage_WritingSYROVO_Confilmation_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ver100メッセージウィンドウ生成 HHKBソフト終了確認メッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage1003()
        {
            // Same two-choice shape as ShowMessage1002 (center and right labels only), used here
            // for the close confirmation.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.KeymapPage_CloseConfilmation_DetailLabel;
            window.CenterButtonLabel = Properties.Resources.KeymapPage_CloseConfilmation_CenterButtonLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_CloseConfilmation_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }


        /// <summary>
        /// ver100メッセージウィンドウ生成 書き込み完了に関するメッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage1004()
        {
            // Notice-only shape: a message and a single right-button label, so there is no choice
            // for the caller to branch on. ShowMessage1005 to 1009, 1012, 1014 and 1015 repeat
            // this shape with other texts.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.FirmupPage_WritingSYROVO_FinishWriting_DetailLabel;
            window.RightButtonLabel = Properties.Resources.FirmupPage_WritingSYROVO_FinishWriting_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ver100メッセージウィンドウ生成 HHKBからの読み込み完了のメッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage1005()
        {
            // Single-button notice for a finished read, the read-side counterpart of
            // ShowMessage1006.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.KeymapPage_ReadConfigFile_Finish_DetailLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_ReadConfigFile_Finish_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ver100メッセージウィンドウ生成 HHKBへの書き込み完了メッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage1006()
        {
            // Single-button notice after a successful write.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.KeymapPage_WriteConfigFile_Finish_DetailLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_WriteConfigFile_Finish_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ver100メッセージウィンドウ生成
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage1007()
        {
            // The summary gives no topic; the resource keys it reads are the special-key
            // assignment texts, shown with one right button.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.KeymapPage_SpecialKeyAssign_DetailLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_SpecialKeyAssign_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
            
        }

        /// <summary>
        /// ver100メッセージウィンドウ生成　特殊キー割り当て不可メッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage1008()
        {
            // Single-button notice whose resource keys mark a special key that cannot be assigned.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.KeymapPage_SpecialKey_CantAssign_DetailLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_SpecialKey_CantAssign_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ver100メッセージウィンドウ生成 起動時に古いファームが動作しているときのメッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage1009()
        {
            // Shown at startup per its summary; one right button, no icon despite reporting a
            // firmware condition.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.StartPage_OldFirmwareRunning_DetailLabel;
            window.RightButtonLabel = Properties.Resources.StartPage_OldFirmwareRunning_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        public MessageWindowResult ShowMessage1010()
        {
            // The only 1000-series method that sets an icon: the yellow alert icon from
            // ConstDefinition, together with a two-choice center and right button pair.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.KeymapPage_WritingSYROVO_RightFnChangedWarningMsg;
            window.CenterButtonLabel = Properties.Resources.KeymapPage_WritingSYROVO_RightFnChangedWarningMsg_CenterButtonLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_WritingSYROVO_RightFnChangedWarningMsg_RightButtonLabel;
            window.IconPath = ConstDefinition.UrlForAlertYellowIcon;
            window.ShowDialog();
            return window.Result;
        }

        public MessageWindowResult ShowMessage1011()
        {
            // Three-choice prompt built exactly like ShowMessage1001; its resource keys are the
            // return-all-to-initial texts.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.KeymapPage_ReturnAlltoInitial_DetailLabel;
            window.LeftButtonLabel = Properties.Resources.KeymapPage_ReturnAlltoInitial_LeftButtonLabel;
            window.CenterButtonLabel = Properties.Resources.KeymapPage_ReturnAlltoInitial_CenterButtonLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_ReturnAlltoInitial_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        public MessageWindowResult ShowMessage1012()
        {
            // Single-button notice whose resource keys point the user to the Fn0 tab.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.KeymapPage_GoToFn0Tab_DetailLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_GoToFn0Tab_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        public MessageWindowResult ShowMessage1013()
        {
            // Three-choice prompt, same button layout as ShowMessage1001, drawn from the help
            // menu's open-setting-file texts.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.KeymapPage_HelpMenu_OpenSettingFile_DetailLabel;
            window.LeftButtonLabel = Properties.Resources.KeymapPage_HelpMenu_OpenSettingFile_LeftButtonLabel;
            window.CenterButtonLabel = Properties.Resources.KeymapPage_HelpMenu_OpenSettingFile_CenterButtonLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_HelpMenu_OpenSettingFile_RightButtonLabel;
            window.ShowDialog();
            return window.Result;

        }

        public MessageWindowResult ShowMessage1014()
        {
            // Single-button notice whose resource keys come from the main window's go-to-firmup
            // texts.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.MainWindow_GotoFirmupPage_DetailLabel;
            window.RightButtonLabel = Properties.Resources.MainWindow_GotoFirmupPage_RightButtonLabel;
            window.ShowDialog();
            return window.Result;

        }

        public MessageWindowResult ShowMessage1015()
        {
            // Single-button notice for a forbidden slide-key assignment, per its resource keys.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.KeymapPage_SetSlideKey_ForbiddenKey_DetailLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_SetSlideKey_ForbiddenKey_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ver100メッセージウィンドウ生成
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage1016()
        {
            // The only method that moves buttons: it repositions the left and center buttons into
            // a two-choice picker and writes no right label.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.StartPage_ChooseKeyboardType_DetailLabel;
            window.LeftButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            // Margin is a Thickness struct, so it is copied out, edited and assigned back; editing
            // window.LeftButton.Margin.Left in place does not compile because it would change a
            // temporary copy.
            var leftButtonMargin = window.LeftButton.Margin;
            // Equal left and right insets of 157 together with Center alignment keep the left
            // button centered; top and bottom keep their existing values because only Left and
            // Right are overwritten on the copy.
            leftButtonMargin.Left = 157;
            leftButtonMargin.Right = 157;
            window.LeftButton.Margin = leftButtonMargin;

            // Right alignment with a right margin of 20 places the center button 20 units from the
            // right edge of its container; the left margin of 294 only limits the room the button
            // may take.
            window.CenterButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            var centerButtonMargin = window.CenterButton.Margin;
            centerButtonMargin.Left = 294;
            centerButtonMargin.Right = 20;
            window.CenterButton.Margin = centerButtonMargin;

            // Labels shift one slot: the resource keyed as the center label goes on the left
            // button and the one keyed as the right label goes on the center button, matching the
            // moved buttons.
            window.LeftButtonLabel = Properties.Resources.StartPage_ChooseKeyboardType_CenterButtonLabel;
            window.CenterButtonLabel = Properties.Resources.StartPage_ChooseKeyboardType_RightButtonLabel;

            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ver100メッセージウィンドウ生成
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage1017(string typeNumber)
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Instance string.Equals is ordinal and case-sensitive: exactly "PD-ID100B" picks the
            // US-keyboard text, and every other value, including a different casing, picks the JP
            // text. A null typeNumber throws NullReferenceException before any text is set.
            if (typeNumber.Equals("PD-ID100B"))
            {
                window.Message = Properties.Resources.StartPage_ChooseKeyboardType_CheckResult_USKeyboard_DetailLabel;
            }
            else
            {
                window.Message = Properties.Resources.StartPage_ChooseKeyboardType_CheckResult_JPKeyboard_DetailLabel;
            }

            // Both layout branches share these center and right labels, so the caller gets the
            // same two-choice result whichever text was shown.
            window.CenterButtonLabel = Properties.Resources.StartPage_ChooseKeyboardType_CheckResult_CenterButtonLabel;
            window.RightButtonLabel = Properties.Resources.StartPage_ChooseKeyboardType_CheckResult_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        #endregion

        #region エラー発生時ウィンドウ
        /// <summary>
        /// キーボード本体かどうかを判定できなかったとき
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9001()
        {
            // The only error window with two buttons (center and right), so its caller can branch
            // on the result; every later 9000-series window sets just the right label.
            var window = container.Resolve<Views.MessageWindow>();
            window.Message = Properties.Resources.FailureWindow_CantLoadKeyboard_DetailText;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.CenterButtonLabel = Properties.Resources.FailureWindow_CantLoadKeyboard_CenterButtonLabel;
            window.RightButtonLabel = Properties.Resources.FailureWindow_CantLoadKeyboard_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// 起動時にキーマップを変更可能なファームが起動していなかったとき
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9002()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Startup error with a single right button; the resource keys are the
            // keymap-not-changeable texts.
            window.Message = Properties.Resources.StartPage_IsKeymapChangeable_DetailLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.RightButtonLabel = Properties.Resources.StartPage_IsKeymapChangeable_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// 起動時にDIPスイッチの設定によりキーマップを変更できなかったとき
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9003()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Like ShowMessage9002 but drawn from the DIP-switch variant of the
            // keymap-not-changeable texts.
            window.Message = Properties.Resources.StartPage_IsKeymapChangeable_Dipswtich_DetailLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.RightButtonLabel = Properties.Resources.StartPage_IsKeymapChangeable_Dipswtich_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }


        /// <summary>
        /// 設定ファイルの読み込みの際、アクセス権限がないとき
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9004()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Read-side access error for a settings file; ShowMessage9007 is the write-side
            // counterpart with its own resource keys.
            window.Message = Properties.Resources.KeymapPage_OpenSettingFile_CannotReadException_DetailText;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.RightButtonLabel = Properties.Resources.KeymapPage_OpenSettingFile_CannotReadException_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }


        /// <summary>
        /// 設定ファイルの読み込みの際、キーボード言語が違っていたとき
        /// </summary>
        /// <param name="keyboardLayoutType">キーボードが取り得る言語型</param>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9005(KeyboardLayoutType keyboardLayoutType)
        {
            var window = container.Resolve<Views.MessageWindow>();

            // Picks the message by the layout value passed in: Japanese and English each have
            // dedicated text, and any other value, including an undefined integer cast to the
            // enum, falls to the ToOther text instead of throwing.
            switch (keyboardLayoutType)
            {
                case KeyboardLayoutType.Japanese:
                    window.Message = Properties.Resources.KeymapPage_OpenSettingFile_MismatchLayoutError_DetailText_ToJapanese;
                    break;
                case KeyboardLayoutType.English:
                    window.Message = Properties.Resources.KeymapPage_OpenSettingFile_MismatchLayoutError_DetailText_ToEnglish;
                    break;
                default:
                    window.Message = Properties.Resources.KeymapPage_OpenSettingFile_MismatchLayoutError_DetailText_ToOther;
                    break;
            }

            // Icon and button label are set after the switch, so they are identical for all three
            // message variants.
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.RightButtonLabel = Properties.Resources.KeymapPage_OpenSettingFile_MismatchLayoutError_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }


        /// <summary>
        /// 設定ファイルの読み込みの際、設定ファイルの方が新しい時用
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9006()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Shown when a settings file is newer than the application can read, per the summary;
            // one right button.
            window.Message = Properties.Resources.KeymapPage_OpenSettingFile_NewerVersionException_DetailText;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.RightButtonLabel = Properties.Resources.KeymapPage_OpenSettingFile_NewerVersionException_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }


        /// <summary>
        /// 設定ファイルの書き込みの際、アクセス権限がないとき
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9007()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Write-side counterpart of ShowMessage9004, reading the CannotWrite resource keys.
            window.Message = Properties.Resources.KeymapPage_OpenSettingFile_CannotWriteException_DetailText;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.RightButtonLabel = Properties.Resources.KeymapPage_OpenSettingFile_CannotWriteException_RightButtonLabel;
            window.ShowDialog();
            return window.Result;

        }

        /// <summary>
        /// ディスクの容量が不足しているとき
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9008()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Single-button error for a full disk, with the alert icon.
            window.Message = Properties.Resources.KeymapPage_DiskFullException_DetailLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.RightButtonLabel = Properties.Resources.KeymapPage_DiskFullException_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// キーマップの書き込みによるエラー
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9009()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // The resource keys repeat the KeymapPage_ prefix twice; they are used as they stand
            // and must match Properties.Resources exactly.
            window.Message = Properties.Resources.KeymapPage_KeymapPage_WritingSYROVO_WriteError_DetailText;
            window.RightButtonLabel = Properties.Resources.KeymapPage_KeymapPage_WritingSYROVO_WriteError_RightButtonLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// オンライン更新チェックでネットワークエラーが起こった時の文言
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9010()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Network failure during the online update check; ShowMessage9016 covers the proxy
            // authentication case with separate texts.
            window.Message = Properties.Resources.HelpMenu_UpdateCheck_NetworkError_DetailLabel;
            window.RightButtonLabel = Properties.Resources.HelpMenu_UpdateCheck_NetworkError_RightButtonLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ソフトウェア起動時にOutOfMemoryExceptionが起きたときの文言
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9011()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Startup OutOfMemoryException message; it sets the icon before the text, which
            // changes nothing since both are set before ShowDialog.
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.Message = Properties.Resources.MainWindow_OutOfMemoryException_DetailLabel;
            window.RightButtonLabel = Properties.Resources.MainWindow_OutOfMemoryException_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ソフトウェア起動時例外が発生したとき
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9012()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // General startup exception message, same shape as ShowMessage9011 with the
            // AnyException texts.
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.Message = Properties.Resources.MainWindow_AnyException_DetailLabel;
            window.RightButtonLabel = Properties.Resources.MainWindow_AnyException_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ファームデータが不正なときのエラーメッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9014()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Invalid firmware data error from the firmup page, single right button.
            window.Message = Properties.Resources.FirmupPage_InvalidFirmData_DetailLabel;
            window.RightButtonLabel = Properties.Resources.FirmupPage_InvalidFirmData_RightButtonLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.ShowDialog();
            return window.Result;
        }


        /// <summary>
        /// キーボードの動作環境が壊れたときの再インストール誘導の文言
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9015()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Prompts a reinstall when the environment is broken, per its summary; same
            // single-button shape as the other startup errors.
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.Message = Properties.Resources.MainWindow_EnvironmentBrokenException_DetailLabel;
            window.RightButtonLabel = Properties.Resources.MainWindow_EnvironmentBrokenException_RightButtonLabel;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// オンライン更新チェックでプロキシエラー認証エラーが起こったときの文言
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9016()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Proxy authentication failure during the update check, separate from the plain
            // network error in ShowMessage9010.
            window.Message = Properties.Resources.HelpMenu_UpdateCheck_ProxyAuthenticationError_DetailLabel;
            window.RightButtonLabel = Properties.Resources.HelpMenu_UpdateCheck_ProxyAuthenticationError_RightButtonLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// キーマップの書き込みでシステムドライブに書き込みを試みたときのエラー
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9017()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Raised when a keymap write targets the system drive, per the summary.
            window.Message = Properties.Resources.KeymapPage_WriteToSystemDriveError_DetailLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_WriteToSystemDriveError_RightButtonLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// キーマップの書き込みでパス名が許容長超えたときのエラー
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9018()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Path longer than the allowed length during a keymap write.
            window.Message = Properties.Resources.KeymapPage_TooLongPathError_DetailLabel;
            window.RightButtonLabel = Properties.Resources.KeymapPage_TooLongPathError_RightButtonLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ver9019 ブートファームが起動していた時のエラー
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9019()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Startup error for when the boot firmware is running.
            window.Message = Properties.Resources.StartPage_BootFirmwareRunning_DetailLabel;
            window.RightButtonLabel = Properties.Resources.StartPage_BootFirmwareRunning_RightButtonLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ver9020 キーマップの書き込みでキーマップ設定モードにできなかったときのメッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9020()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Keymap write could not enter configuration mode; resource keys again carry the
            // doubled KeymapPage_ prefix.
            window.Message = Properties.Resources.KeymapPage_KeymapPage_WritingSYROVO_ConfigModeError_DetailText;
            window.RightButtonLabel = Properties.Resources.KeymapPage_KeymapPage_WritingSYROVO_ConfigModeError_RightButtonLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ver9021 キーマップの書き込みでキーマップの設定件数を超えていた時のエラーメッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9021()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Keymap write exceeded the number of allowed settings.
            window.Message = Properties.Resources.KeymapPage_KeyChange_OverLimitError_DetailText;
            window.RightButtonLabel = Properties.Resources.KeymapPage_KeyChange_OverLimitError_RightButtonLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ver9022 キーマップの書き込みでショートカット未設定時のエラーメッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9022()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Keymap write attempted with a shortcut left unset.
            window.Message = Properties.Resources.KeymapPage_KeyChange_SetWithoutShortcut_DetailText;
            window.RightButtonLabel = Properties.Resources.KeymapPage_KeyChange_SetWithoutShortcut_RightButtonLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.ShowDialog();
            return window.Result;
        }

        /// <summary>
        /// ファームアップ時にタッチパッドへの書き込みに失敗したときのエラーメッセージ
        /// </summary>
        /// <returns></returns>
        public MessageWindowResult ShowMessage9023()
        {
            var window = container.Resolve<Views.MessageWindow>();
            // Touchpad write failure during a firmware update; these resource keys use the
            // FirmUpPage spelling with a capital U, unlike the FirmupPage keys above.
            window.Message = Properties.Resources.FirmUpPage_TouchPad_FailToWrite_DetailUpLabel;
            window.RightButtonLabel = Properties.Resources.FirmUpPage_TouchPad_FailToWrite_RightLabel;
            window.IconPath = ConstDefinition.UrlForAlertIcon;
            window.ShowDialog();
            return window.Result;
        }
        #endregion
    }
}
