/*
 * Prism event that carries a snapshot of which edit menu buttons should be enabled, plus a
 * Visibility for an upgrade indicator. A publisher builds the entity either empty or through the
 * six-argument constructor, which copies each argument into the field of the same meaning.
 * Subscribers read the public fields directly, since the entity has no other members.
 */
using Prism.Events;

namespace PelreNor.Events.EditMenu
{
    /// <summary>
    /// ヘルプメニューのボタンの有効状態を変更するイベント
    /// </summary>
    class ChangeHelpMenuButtonEnabledEvent : PubSubEvent<ChangeHelpMenuButtonEnabledEventEntity>
    {
    }

    /// <summary>
    /// 編集メニューのボタンの有効状態を変更するイベントで利用するクラス
    /// </summary>
    public class ChangeHelpMenuButtonEnabledEventEntity
    {
        public bool IsRollbackButtonEnabled;
        public bool IsReturnToInitialLabelButtonEnabled;
        public bool IsRollbackAllButtonEnabled;
        public bool IsReturnAllToInitialLabelButtonEnabled;
        public bool IsReturnToInitialTitleButtonEnabled;
        /// <summary>
        /// Defaults to Hidden, so an entity built with the parameterless constructor keeps the
        /// upgrade indicator invisible.
        /// </summary>
        public System.Windows.Visibility IsNeedToUpgrade = System.Windows.Visibility.Hidden;

        /// <summary>
        /// Leaves all five button flags at false, the bool default, and the indicator Hidden.
        /// </summary>
        public ChangeHelpMenuButtonEnabledEventEntity()
        {
        }

        /// <summary>
        /// Three parameters share their names, case included, with fields, so the assignments below
        /// need this. to write the field rather than the parameter itself.
        /// </summary>
        public ChangeHelpMenuButtonEnabledEventEntity(
            bool isRollbackButtonEnabled,
            bool isReturnToInitialLabelButtonEnabled,
            bool IsRollbackAllButtonEnabled,
            bool IsReturnAllToInitialLabelButtonEnabled,
            bool IsReturnToInitialTitleButtonEnabled,
            System.Windows.Visibility isNeedToUpgrade)
        {
            this.IsRollbackButtonEnabled = isRollbackButtonEnabled;
            this.IsReturnToInitialLabelButtonEnabled = isReturnToInitialLabelButtonEnabled;
            this.IsRollbackAllButtonEnabled = IsRollbackAllButtonEnabled;
            this.IsReturnAllToInitialLabelButtonEnabled = IsReturnAllToInitialLabelButtonEnabled;
            this.IsReturnToInitialTitleButtonEnabled = IsReturnToInitialTitleButtonEnabled;
            this.IsNeedToUpgrade = isNeedToUpgrade;
        }
    }
}
