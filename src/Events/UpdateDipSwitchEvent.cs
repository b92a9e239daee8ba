/*
 * Prism event carrying a DIP switch state array, the name of the changed function and an error
 * flag array kept alongside the states.
 */
using Prism.Events;

namespace PelreNor.Events
{
    public class UpdateDipSwitchEvent : PubSubEvent<UpdateDipSwitchEventEntity>
    {
    }

    public class UpdateDipSwitchEventEntity
    {
        // DIPスイッチの状態
        public bool[] Status;

        // 変更対象の機能名
        public string TargetName;

        public bool[] ErrorStatus;

        public UpdateDipSwitchEventEntity(bool[] status, string targetName, bool[] errorStatus)
        {
            Status = status;
            TargetName = targetName;
            ErrorStatus = errorStatus;
        }

        public UpdateDipSwitchEventEntity(bool[] status, string targetName)
        {
            Status = status;
            TargetName = targetName;
            // When the caller supplies no error data, this overload uses six false error flags,
            // matching the six-entry DIP switch arrays in ConfigData.
            ErrorStatus = new bool[6];
        }
    }
}
