/*
 * Prism event carrying the pointing stick tap setting as one bool, together with the name of the
 * changed function.
 */
using Prism.Events;

namespace PelreNor.Events
{
    public class UpdatePointingStickTapEvent : PubSubEvent<UpdatePointingStickTapEventEntity>
    {
    }

    public class UpdatePointingStickTapEventEntity
    {
        // ポインティングスティックのタップ設定の状態
        public bool Status;

        // 変更対象の機能名
        public string TargetName;

        /// <summary>
        /// No constructor sets this, so it stays false unless a publisher assigns it after
        /// construction.
        /// </summary>
        public bool IsInteractive;

        public UpdatePointingStickTapEventEntity(bool status, string targetName)
        {
            Status = status;
            TargetName = targetName;
        }
    }
}
