/*
 * Prism event whose payload holds the gesture pad state array and the changed function's name,
 * both stored as passed with no length check.
 */
using Prism.Events;

namespace PelreNor.Events
{
    public class UpdateGesturePadEvent : PubSubEvent<UpdateGesturePadEventEntity>
    {
    }

    public class UpdateGesturePadEventEntity
    {
        // スライドパッドの状態
        public bool[] Status;

        // 変更対象の機能名
        public string TargetName;

        public UpdateGesturePadEventEntity(bool[] status, string targetName)
        {
            Status = status;
            TargetName = targetName;
        }
    }
}
