/*
 * Bindable screen data: profile number, Fn key number, keymap change count, the selected profile
 * keymap and the visibility of an update indicator. Each setter goes through Prism's SetProperty,
 * which raises PropertyChanged only when the new value differs from the stored one, so bound
 * controls refresh only on a real change.
 */
using PelreNor.Models;
using Prism.Mvvm;

namespace PelreNor.Models.Definitions
{
    /// <summary>
    /// 画面表示用のプロパティ定義クラス
    /// </summary>
    public class PropertyData : BindableBase
    {
        /// <summary>
        /// プロファイルNo.
        /// </summary>
        private int profileNo;

        /// <summary>
        /// プロファイルNo.を取得、設定するプロパティ
        /// </summary>
        public int ProfileNo
        {
            get { return this.profileNo; }
            // Setting the current number again raises no PropertyChanged, since SetProperty skips
            // equal values.
            set { this.SetProperty(ref this.profileNo, value); }
        }

        /// <summary>
        /// FnキーNo.
        /// </summary>
        private int fnkeyNo;

        /// <summary>
        /// FnキーNo.を取得、設定するプロパティ
        /// </summary>
        public int FnkeyNo
        {
            get { return this.fnkeyNo; }
            set { this.SetProperty(ref this.fnkeyNo, value); }
        }

        /// <summary>
        /// キーマップ変更数を表す値
        /// </summary>
        private int totalResult;

        /// <summary>
        /// キーマップ変更数を表す値を取得、設定するプロパティ
        /// </summary>
        public int TotalResult
        {
            get { return this.totalResult; }
            // A repeated count, such as setting 3 while it already holds 3, raises no change
            // notification.
            set { this.SetProperty(ref this.totalResult, value); }
        }

        /// <summary>
        /// キーマップの本体を表す値
        /// </summary>
        public ProfileData selectedProfile = new ProfileData();

        /// <summary>
        /// キーマップの本体を表す値を取得、設定するプロパティ
        /// </summary>
        public ProfileData SelectedProfile
        {
            get { return this.selectedProfile; }
            // SetProperty compares ProfileData by reference, so editing the current profile's
            // arrays in place, for example through CopyTo, raises no notification; bindings
            // refresh only when a different instance is assigned.
            set { this.SetProperty(ref this.selectedProfile, value); }
        }

        /// <summary>
        /// 更新が必要であることを示すアイコンを表示するかどうか
        /// </summary>
        private System.Windows.Visibility isNeedToUpdate = System.Windows.Visibility.Hidden;

        /// <summary>
        /// 更新が必要であることを示すアイコンを表示するかどうか
        /// </summary>
        public System.Windows.Visibility IsNeedToUpdate
        {
            get { return this.isNeedToUpdate; }
            // Only a change between Hidden and another Visibility value notifies bound controls.
            set { this.SetProperty(ref this.isNeedToUpdate, value); }
        }

    }
}
