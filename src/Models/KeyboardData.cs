/*
 * Collects the state read from a connected keyboard: firmware and boot loader versions, which
 * firmware is running, model identifiers, six DIP switch states, keymap, properties, product ID,
 * the pointing stick tap flag and four gesture pad flags. IsLoaded checks whether the data has
 * been filled in. CopyTo moves every field into another instance, duplicating the bool arrays but
 * sharing the keymap and property objects. ToString renders a multi-line dump.
 */
using PelreNor.Models.Definitions;
using System.Linq;
using System.Text;

namespace PelreNor.Models
{
    /// <summary>
    /// キーボードから出力されるデータ群のクラス
    /// </summary>
    public class KeyboardData
    {
        /// <summary>
        /// ファームウェアのバージョン
        /// </summary>
        public string FirmVersion = "";

        /// <summary>
        /// ブートローダーのバージョン
        /// </summary>
        public string BootFirmVersion = "";

        /// <summary>
        /// ROM/RAMどちらのファームウェアを動作させているかの定義
        /// </summary>
        public RunningFirmwareState RunningFirmware;

        /// <summary>
        /// キーボードのタイプナンバー(型名)
        /// </summary>
        public string TypeNumber = "";
        /// <summary>
        /// キーボードのリビジョン
        /// </summary>
        public string Revision = "";
        /// <summary>
        /// キーボードのシリアルナンバー
        /// </summary>
        public string Serial = "";
        /// <summary>
        /// キーボードのDIPスイッチの各状態
        /// </summary>
        public bool[] DipSwitch = new bool[6];

        /// <summary>
        /// キーボードのキーマップ情報
        /// </summary>
        public KeymapData Keymap = new KeymapData();
        /// <summary>
        /// キーボードのプロパティ情報
        /// </summary>
        public PropertyData Property = new PropertyData();

        /// <summary>
        /// 現在接続中のキーボードのプロダクトID
        /// </summary>
        public short ConnectedProductId = -1;

        /// <summary>
        /// FirmVersion starts as "", so a new instance reports false until a firmware version is
        /// stored. The test compares against "" only, so a null FirmVersion counts as loaded.
        /// </summary>
        public bool IsLoaded()
        {
            return FirmVersion != "";
        }

        /// <summary>
        /// ポインティングスティックのタップ機能のオンオフ
        /// </summary>
        public bool PointingStickTap = false;

        /// <summary>
        /// All four gesture pad flags default to true.
        /// </summary>
        public bool[] GesturePad = {true, true, true, true };

        /// <summary>
        /// The target must be non-null. Its DipSwitch and GesturePad arrays must hold at least 6
        /// and 4 elements, which their initializers provide unless they have been replaced.
        /// </summary>
        public void CopyTo(KeyboardData keyboardData)
        {
            keyboardData.FirmVersion = FirmVersion;
            keyboardData.BootFirmVersion = BootFirmVersion;
            keyboardData.RunningFirmware = RunningFirmware;
            keyboardData.TypeNumber = TypeNumber;
            // The values are copied into the target's own arrays, so later edits to one instance's
            // switches or gesture flags do not reach the other.
            for (int i = 0; i < 6; ++i)
            {
                keyboardData.DipSwitch[i] = DipSwitch[i];
            }
            // Keymap and Property are copied by reference, so after the copy both instances point
            // to the same objects, and a change made through one shows up in the other.
            keyboardData.Keymap = Keymap;
            keyboardData.Property = Property;
            keyboardData.Serial = Serial;
            keyboardData.Revision = Revision;
            keyboardData.ConnectedProductId = ConnectedProductId;

            keyboardData.PointingStickTap = PointingStickTap;
            for (int i = 0; i < 4; ++i)
            {
                keyboardData.GesturePad[i] = GesturePad[i];
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("KeyboardData :{ \n");
            builder.AppendFormat("FirmVersion : {0} \n", FirmVersion);
            builder.AppendFormat("BootFirmVersion : {0} \n", BootFirmVersion);
            builder.Append(string.Format("RunningFirmware : {0} \n", RunningFirmware));
            builder.AppendFormat("TypeNumber : {0} \n", TypeNumber);
            builder.AppendFormat("Revision : {0} \n", Revision);
            builder.AppendFormat("Serial : {0} \n", Serial);
            // Each flag is written through bool.ToString and joined with commas, for example
            // "True, False, False, True, False, False".
            builder.AppendFormat("DipSwitch : {0} \n", string.Join(", ", DipSwitch.Select(b => b.ToString()).ToArray()));
            // ToString is called directly on Keymap and Property, so either one being null throws
            // here.
            builder.AppendFormat("Keymap : {0} \n", Keymap.ToString());
            builder.AppendFormat("Property : {0} \n", Property.ToString());
            builder.AppendFormat("ConnectedProductId : {0} \n", ConnectedProductId.ToString());
            builder.AppendFormat("PointingStickTap : {0} \n", PointingStickTap.ToString());
            builder.AppendFormat("GesturePad : {0} \n", string.Join(", ", GesturePad.Select(b => b.ToString()).ToArray()));
            builder.Append("}");

            return builder.ToString();
        }

    }
}
