namespace PelreNor.Models
{
    /// <summary>
    /// AppConfig.jsonの設定値。フィールド名がJSONのキーになる。
    /// </summary>
    public class AppConfigData
    {
        /// <summary>Debug writes debug lines to the log too.</summary>
        public LogLevel logLevel = LogLevel.Normal;

        /// <summary>Checks a firmware file's version, prefix and keyboard before it is offered for writing.</summary>
        public bool isCheckingFirmData = true;

        /// <summary>Refuses to write a firmware that is not newer than the keyboard's.</summary>
        public bool isCheckingFirmVersion = true;

        /// <summary>Set once the keyboard's Fn layers were seen to carry media keys of the user's own.</summary>
        public bool isCheckingFunction = false;

        /// <summary>Runs without a keyboard: the fields below stand for the keyboard's data.</summary>
        public bool isUsingManualKeyboard = false;

        public string typeNumber = "PD-ID100B";

        public string firmVersion = "01.00";

        public bool[] dipSwitch = new bool[6];

        public KeymapData keymapData = new KeymapData();

        public RunningFirmwareState runningFirmware = RunningFirmwareState.AppFirmware;

        public void CopyTo(AppConfigData appConfigData)
        {
            appConfigData.logLevel = logLevel;
            appConfigData.isCheckingFirmData = isCheckingFirmData;
            appConfigData.isCheckingFirmVersion = isCheckingFirmVersion;
            appConfigData.isCheckingFunction = isCheckingFunction;
            appConfigData.isUsingManualKeyboard = isUsingManualKeyboard;
            appConfigData.typeNumber = typeNumber;
            appConfigData.firmVersion = firmVersion;
            appConfigData.dipSwitch = dipSwitch;
            appConfigData.keymapData = keymapData;
            appConfigData.runningFirmware = runningFirmware;
        }
    }
}
