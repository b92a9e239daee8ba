/*
 * Reads and writes the keyboard tool's files: keymap JSON, firmware images and the application's
 * own settings JSON. A keymap is saved either as one profile (single save type) or as all four
 * profiles. Both forms are stamped with the type number, layout, DIP switch, pointing stick and
 * gesture pad state from the shared keyboardData. Loading parses the JSON into both shapes, lets
 * the save type choose a validation chain, and throws a distinct exception for each kind of
 * rejection. Firmware loading reads fields at fixed offsets from the file's end and runs its
 * checks only when appConfigData enables them. The settings methods merge or set fields in the
 * JSON, write it back and copy the values into appConfigData.
 */
using PelreNor.Models.Definitions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace PelreNor.Models
{
    /// <summary>
    /// Keeps references to shared services and keyboard state. Every method reads keyboardData when
    /// it is called, so validation and stamping follow whatever keyboard state is current at that
    /// moment.
    /// </summary>
    public class FileManager
    {
        ILogger logger;
        private ToolUtility toolUtility;
        private KeyboardData keyboardData;
        private KeyboardLibrary keyboardLibrary;
        private IIOManager ioManager;
        /// <summary>
        /// LoadAppConfig and UpdateIsCheckFn copy values into this instance without replacing the
        /// reference. LoadFirmware reads isCheckingFirmData from it to decide whether to run its
        /// checks.
        /// </summary>
        public AppConfigData appConfigData;
        public PropertyData propertyData { get; } = new PropertyData();

        /// <summary>
        /// Only stores the references. Nothing is read or validated here, so keyboardData and
        /// appConfigData can still be filled in before the other methods run.
        /// </summary>
        public FileManager(
            ILogger logger,
            AppConfigData appConfigData,
            ToolUtility toolUtility,
            KeyboardData keyboardData,
            KeyboardLibrary keyboardLibrary,
            IIOManager ioManager)
        {
            this.logger = logger;
            this.appConfigData = appConfigData;
            this.toolUtility = toolUtility;
            this.keyboardData = keyboardData;
            this.keyboardLibrary = keyboardLibrary;
            this.ioManager = ioManager;
        }

        public void WriteCurrentProfileData(ProfileData currentProfileData, string path)
        {
            this.logger.Info("------ START --------------------------------");
            // The single save type makes LoadKeymap validate the file as one profile and place it
            // into whichever profile slot is selected when it is loaded.
            var singleProfileConfigData = new SingleProfileConfigData();
            // The layout is derived from the type number rather than stored separately.
            // CheckKeyboardLayout derives it the same way on load, so a file written and read back
            // on the same keyboard passes that check.
            singleProfileConfigData.KeyboardLayout = keyboardLibrary.GetKeyboardLayoutType(this.keyboardData.TypeNumber);
            singleProfileConfigData.TypeNumber = keyboardData.TypeNumber;
            singleProfileConfigData.DipSwitch = keyboardData.DipSwitch;
            singleProfileConfigData.SaveType = ConstDefinition.ConfigFileSaveType_Single;
            singleProfileConfigData.PointingStickButton = keyboardData.PointingStickTap;
            singleProfileConfigData.GesturePad = keyboardData.GesturePad;
            singleProfileConfigData.Keymap.Profile = currentProfileData;

            // The whole indented JSON is also written to the debug log before the file is touched.
            var jsonStr = JsonConvert.SerializeObject(singleProfileConfigData, Formatting.Indented);
            this.logger.Debug(jsonStr);
            try
            {
                // StreamWriter(path) creates the file or overwrites an existing one with the new
                // text.
                using (var sw = new StreamWriter(path))
                {
                    sw.Write(jsonStr);
                }
            }
            catch (IOException e)
            {
                // These two HResult values map to the disk-full exception, and every other
                // IOException maps to CannotWriteException. Both keep the original as the inner
                // exception. Errors that are not IOException, such as UnauthorizedAccessException,
                // pass through unchanged.
                if (e.HResult == -2147024857 || e.HResult == -2147024784)
                {
                    throw new CannotWriteByDiskFullException("", e);
                }
                else
                {
                    throw new CannotWriteException("", e);
                }
            }
            // The END line is logged only when the write succeeded.
            this.logger.Info("------ END ----------------------------------");
        }

        /// <summary>
        /// Write keymap to path.
        /// </summary>
        /// <param name="keymapData"></param>
        /// <param name="path"></param>
        public void WriteKeymap(KeymapData keymapData, string path)
        {
            this.logger.Info("------ START --------------------------------");
            // Same steps as WriteCurrentProfileData, but the document holds all four profiles
            // through KeymapData.
            var configData = new ConfigData();
            configData.KeyboardLayout = keyboardLibrary.GetKeyboardLayoutType(this.keyboardData.TypeNumber);
            configData.TypeNumber = keyboardData.TypeNumber;
            configData.DipSwitch = keyboardData.DipSwitch;
            // The all save type sends LoadKeymap through CheckConfigFile_All_Format and returns
            // the file's four profiles as they are.
            configData.SaveType = ConstDefinition.ConfigFileSaveType_All;
            configData.PointingStickButton = keyboardData.PointingStickTap;
            configData.GesturePad = keyboardData.GesturePad;
            configData.Keymap = keymapData;

            var jsonStr = JsonConvert.SerializeObject(configData, Formatting.Indented);
            this.logger.Debug(jsonStr);
            try
            {
                using (var sw = new StreamWriter(path))
                {
                    sw.Write(jsonStr);
                }
            }
            catch (IOException e)
            {
                // Uses the same HResult mapping as WriteCurrentProfileData.
                if (e.HResult == -2147024857 || e.HResult == -2147024784)
                {
                    throw new CannotWriteByDiskFullException("", e);
                }
                else
                {
                    throw new CannotWriteException("", e);
                }
            }
            this.logger.Info("------ END ----------------------------------");
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure decides the exception. An unknown or
        /// empty type number and a bad keymap give InvalidConfigFileException, a different layout
        /// or DIP switch state gives MismatchKeyboardException, and a newer file version gives
        /// NewerVersionException.
        /// </summary>
        private void CheckConfigFile_All_Format(ConfigData configData)
        {
            // An empty type number is rejected and logged separately, before the lookup in
            // ConstDefinition.TypeNumbers.
            if (configData.TypeNumber == "")
            {
                logger.Error("TypeNumber is empty.");
                throw new InvalidConfigFileException();
            }

            if (ConstDefinition.TypeNumbers.Contains(configData.TypeNumber) == false)
            {
                logger.Error("TypeNumber is Invalid.");
                throw new InvalidConfigFileException();
            }

            // The layout is compared against the current keyboard before any content check. A file
            // for another layout is therefore reported as a mismatch even when its keymap is also
            // bad.
            if (CheckKeyboardLayout(configData.KeyboardLayout) == false)
            {
                throw new MismatchKeyboardException(configData.KeyboardLayout, configData.DipSwitch, isMismatchKeyboardLayout: true);
            }

            if (IsValidKeymap(configData) == false)
            {
                throw new InvalidConfigFileException();
            }
            // The version is checked after the keymap. A newer file whose layers have a different
            // size is therefore reported as invalid rather than as newer.
            if (CheckVersion(configData.SettingFileVersion) == false)
            {
                throw new NewerVersionException();
            }
            // Array lengths are checked before the DIP comparison. If an array is null, the Length
            // access in CheckNumberOfData throws NullReferenceException instead of one of the
            // config exceptions.
            if (CheckNumberOfData(configData.DipSwitch, configData.GesturePad) == false)
            {
                throw new InvalidConfigFileException();
            }
            // Compares the switches element by element with the current keyboard. Example: a
            // single switch out of six that differs gives a mismatch with isMismatchKeyboardLayout
            // false.
            if (configData.DipSwitch.SequenceEqual(keyboardData.DipSwitch) == false)
            {
                throw new MismatchKeyboardException(configData.KeyboardLayout, configData.DipSwitch, isMismatchKeyboardLayout: false);
            }
        }

        /// <summary>
        /// Runs the same chain in the same order as CheckConfigFile_All_Format, with IsValidProfile
        /// checking the one profile in place of all four.
        /// </summary>
        private void CheckConfigFile_Single_Format(SingleProfileConfigData singleProfileConfigData)
        {
            if (singleProfileConfigData.TypeNumber == "")
            {
                logger.Error("TypeNumber is empty.");
                throw new InvalidConfigFileException();
            }

            if (ConstDefinition.TypeNumbers.Contains(singleProfileConfigData.TypeNumber) == false)
            {
                logger.Error("TypeNumber is Invalid.");
                throw new InvalidConfigFileException();
            }

            if (CheckKeyboardLayout(singleProfileConfigData.KeyboardLayout) == false)
            {
                throw new MismatchKeyboardException(singleProfileConfigData.KeyboardLayout, singleProfileConfigData.DipSwitch, isMismatchKeyboardLayout: true);
            }

            if (IsValidProfile(singleProfileConfigData) == false)
            {
                throw new InvalidConfigFileException();
            }
            if (CheckVersion(singleProfileConfigData.SettingFileVersion) == false)
            {
                throw new NewerVersionException();
            }
            if (CheckNumberOfData(singleProfileConfigData.DipSwitch, singleProfileConfigData.GesturePad) == false)
            {
                throw new InvalidConfigFileException();
            }
            if (singleProfileConfigData.DipSwitch.SequenceEqual(keyboardData.DipSwitch) == false)
            {
                throw new MismatchKeyboardException(singleProfileConfigData.KeyboardLayout, singleProfileConfigData.DipSwitch, isMismatchKeyboardLayout: false);
            }
        }

        /// <summary>
        /// Recomputes the current layout from keyboardData's type number on each call and logs the
        /// file's layout when the two differ.
        /// </summary>
        private bool CheckKeyboardLayout(KeyboardLayoutType readFromFileKeyboardLayoutType)
        {
            var currentKeyboardLayoutType = keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber);

            if (readFromFileKeyboardLayoutType != currentKeyboardLayoutType)
            {
                this.logger.Error(string.Format("Mismatched keyboard layout. Setting:{0}", readFromFileKeyboardLayoutType));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each of the four layers must hold exactly 120 entries. Layers are checked in the order
        /// Normal, WithFn1, WithFn2, WithFn3, and only the first wrong one is logged, labelled with
        /// profileNo.
        /// </summary>
        private bool CheckIsVaildNumberCount(ProfileData profileData, string profileNo)
        {
            if (profileData.Normal.Count() != 120)
            {
                this.logger.Error(string.Format("The number of normal keys within {0} is invalid.", profileNo));
                return false;
            }
            else if (profileData.WithFn1.Count() != 120)
            {
                this.logger.Error(string.Format("The number of WithFn1 keys within {0} is invalid.", profileNo));
                return false;
            }
            else if (profileData.WithFn2.Count() != 120)
            {
                this.logger.Error(string.Format("The number of WithFn2 keys within {0} is invalid.", profileNo));
                return false;
            }
            else if (profileData.WithFn3.Count() != 120)
            {
                this.logger.Error(string.Format("The number of WithFn3 keys within {0} is invalid.", profileNo));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks index i in all four layers against the inclusive range 0 to 65535. Example: 65535
        /// passes, while -1 or 65536 fails. Index i must exist in every layer, so callers run the
        /// count check before this one.
        /// </summary>
        private bool CheckIsVaildRange(ProfileData profileData, int i)
        {
            if (profileData.Normal[i] < 0 || profileData.Normal[i] > 65535)
            {
                this.logger.Error("Usage ID must be range of [0,65535].");
                return false;
            }
            else if (profileData.WithFn1[i] < 0 || profileData.WithFn1[i] > 65535)
            {
                this.logger.Error("Usage ID must be range of [0,65535].");
                return false;
            }
            else if (profileData.WithFn2[i] < 0 || profileData.WithFn2[i] > 65535)
            {
                this.logger.Error("Usage ID must be range of [0,65535].");
                return false;
            }
            else if (profileData.WithFn3[i] < 0 || profileData.WithFn3[i] > 65535)
            {
                this.logger.Error("Usage ID must be range of [0,65535].");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs three stages and stops at the first failure. First, a layer that equals the
        /// matching layer of a newly built ConfigData fails the keymap. Then every layer must hold
        /// 120 entries, and finally every value must be in range.
        /// </summary>
        private bool IsValidKeymap(ConfigData configData)
        {
            // The newly built instance is used only as the baseline for the sixteen layer
            // comparisons (four profiles times four layers).
            var configDatadefaultData = new ConfigData();
            if (configData.Keymap.Profile1.Normal.SequenceEqual(configDatadefaultData.Keymap.Profile1.Normal)
                || configData.Keymap.Profile1.WithFn1.SequenceEqual(configDatadefaultData.Keymap.Profile1.WithFn1)
                || configData.Keymap.Profile1.WithFn2.SequenceEqual(configDatadefaultData.Keymap.Profile1.WithFn2)
                || configData.Keymap.Profile1.WithFn3.SequenceEqual(configDatadefaultData.Keymap.Profile1.WithFn3)
                || configData.Keymap.Profile2.Normal.SequenceEqual(configDatadefaultData.Keymap.Profile2.Normal)
                || configData.Keymap.Profile2.WithFn1.SequenceEqual(configDatadefaultData.Keymap.Profile2.WithFn1)
                || configData.Keymap.Profile2.WithFn2.SequenceEqual(configDatadefaultData.Keymap.Profile2.WithFn2)
                || configData.Keymap.Profile2.WithFn3.SequenceEqual(configDatadefaultData.Keymap.Profile2.WithFn3)
                || configData.Keymap.Profile3.Normal.SequenceEqual(configDatadefaultData.Keymap.Profile3.Normal)
                || configData.Keymap.Profile3.WithFn1.SequenceEqual(configDatadefaultData.Keymap.Profile3.WithFn1)
                || configData.Keymap.Profile3.WithFn2.SequenceEqual(configDatadefaultData.Keymap.Profile3.WithFn2)
                || configData.Keymap.Profile3.WithFn3.SequenceEqual(configDatadefaultData.Keymap.Profile3.WithFn3)
                || configData.Keymap.Profile4.Normal.SequenceEqual(configDatadefaultData.Keymap.Profile4.Normal)
                || configData.Keymap.Profile4.WithFn1.SequenceEqual(configDatadefaultData.Keymap.Profile4.WithFn1)
                || configData.Keymap.Profile4.WithFn2.SequenceEqual(configDatadefaultData.Keymap.Profile4.WithFn2)
                || configData.Keymap.Profile4.WithFn3.SequenceEqual(configDatadefaultData.Keymap.Profile4.WithFn3))
            {
                return false;
            }

            // Counts are checked profile by profile, so only the first failing profile is logged.
            if (CheckIsVaildNumberCount(configData.Keymap.Profile1, "Profile1") == false)
            {
                return false;
            }
            if (CheckIsVaildNumberCount(configData.Keymap.Profile2, "Profile2") == false)
            {
                return false;
            }
            if (CheckIsVaildNumberCount(configData.Keymap.Profile3, "Profile3") == false)
            {
                return false;
            }
            if (CheckIsVaildNumberCount(configData.Keymap.Profile4, "Profile4") == false)
            {
                return false;
            }

            // The count checks have passed, so indices 0 to 119 exist in every layer. The loop
            // ends at the first out-of-range value found in any profile.
            for (int i = 0; i < 120; i++)
            {
                if (CheckIsVaildRange(configData.Keymap.Profile1, i) == false)
                {
                    return false;
                }
                if (CheckIsVaildRange(configData.Keymap.Profile2, i) == false)
                {
                    return false;
                }
                if (CheckIsVaildRange(configData.Keymap.Profile3, i) == false)
                {
                    return false;
                }
                if (CheckIsVaildRange(configData.Keymap.Profile4, i) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Applies the same three stages as IsValidKeymap to the single Profile. No layer may equal
        /// the layer of a new SingleProfileConfigData, each layer needs 120 entries, and every
        /// value must be in range.
        /// </summary>
        private bool IsValidProfile(SingleProfileConfigData singleProfileConfigData)
        {
            var configDatadefaultData = new SingleProfileConfigData();
            if (singleProfileConfigData.Keymap.Profile.Normal.SequenceEqual(configDatadefaultData.Keymap.Profile.Normal)
                || singleProfileConfigData.Keymap.Profile.WithFn1.SequenceEqual(configDatadefaultData.Keymap.Profile.WithFn1)
                || singleProfileConfigData.Keymap.Profile.WithFn2.SequenceEqual(configDatadefaultData.Keymap.Profile.WithFn2)
                || singleProfileConfigData.Keymap.Profile.WithFn3.SequenceEqual(configDatadefaultData.Keymap.Profile.WithFn3))
            {
                return false;
            }

            if (CheckIsVaildNumberCount(singleProfileConfigData.Keymap.Profile, "Profile") == false)
            {
                return false;
            }

            for (int i = 0; i < 120; i++)
            {
                if (CheckIsVaildRange(singleProfileConfigData.Keymap.Profile, i) == false)
                {
                    return false;
                }
            }

            return true;
        }

        private bool CheckVersion(string settingFileVersion)
        {
            // A comparison result of 1 or more is treated as the file being newer than
            // ConstDefinition.SettingFileVersion. Any lower result passes.
            if ((ToolUtility.CompareToolVersion(settingFileVersion, ConstDefinition.SettingFileVersion) >= 1))
            {
                logger.Error("The version of the config file is newer than the current tool version. Update the tool.");
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Requires exactly 6 DIP switch entries and 4 gesture pad entries. The DIP switch array is
        /// checked first, so only its error is logged when both are wrong.
        /// </summary>
        private bool CheckNumberOfData(bool[] DipSwitch, bool[] GesturePad)
        {
            if (DipSwitch.Length != 6)
            {
                logger.Error("DipSwitch is Invalid,please check the file.");
                return false;
            }
            else if (GesturePad.Length != 4)
            {
                logger.Error("GesturePad is Invalid,please check the file.");
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Checks that a special key is combined with the Fn key it requires.
        /// </summary>
        /// <param name="profileData"></param>
        /// <param name="i"></param>
        private bool CheckProfileSpecialKey(ProfileData profileData, int i)
        {
            // A negative result means the key at index i has no required Fn pairing. Any value of
            // 0 or more must appear at the same index of WithFn1. Example: a result of 5 with
            // WithFn1[i] = 7 logs expect:5 actual:7 and returns false.
            var withFnKey = keyboardLibrary.GetWithFnKeyForSpecialKey(profileData.Normal[i], i, keyboardData.TypeNumber, keyboardData.DipSwitch);
            if (0 <= withFnKey && profileData.WithFn1[i] != withFnKey)
            {
                logger.Error(string.Format("Special Key's fn key is invalid. expect:{0} actual:{1}", withFnKey, profileData.WithFn1[i]));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks keyboardLibrary about every value in Normal, then WithFn1, WithFn2 and WithFn3,
        /// using the current type number, DIP switches and firmware version. The first unmappable
        /// value is logged and ends the scan.
        /// </summary>
        private bool CheckIsMappableKey(ProfileData profileData)
        {
            foreach (var key in profileData.Normal)
            {
                if (keyboardLibrary.IsMappableKey(key, keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion) == false)
                {
                    logger.Error(string.Format("Unmappable key is contained {0} (normal).", key));
                    return false;
                }
            }
            foreach (var key in profileData.WithFn1)
            {
                if (keyboardLibrary.IsMappableKey(key, keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion) == false)
                {
                    logger.Error(string.Format("Unmappable key is contained {0} (WithFn1).", key));
                    return false;
                }
            }
            foreach (var key in profileData.WithFn2)
            {
                if (keyboardLibrary.IsMappableKey(key, keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion) == false)
                {
                    logger.Error(string.Format("Unmappable key is contained {0} (WithFn2).", key));
                    return false;
                }
            }
            foreach (var key in profileData.WithFn3)
            {
                if (keyboardLibrary.IsMappableKey(key, keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion) == false)
                {
                    logger.Error(string.Format("Unmappable key is contained {0} (WithFn3).", key));
                    return false;
                }
            }

            return true;
        }

        private bool CheckSpecialKey(ConfigData configData)
        {
            // The index count comes from the Normal layer of keyboardData's selected profile, not
            // from the file. Each index is checked in all four loaded profiles.
            for (int i = 0; i < keyboardData.Property.SelectedProfile.Normal.Length; i++)
            {
                this.CheckProfileSpecialKey(configData.Keymap.Profile1, i);
                this.CheckProfileSpecialKey(configData.Keymap.Profile2, i);
                this.CheckProfileSpecialKey(configData.Keymap.Profile3, i);
                this.CheckProfileSpecialKey(configData.Keymap.Profile4, i);
            }

            // unmappableKeys
            this.CheckIsMappableKey(configData.Keymap.Profile1);
            this.CheckIsMappableKey(configData.Keymap.Profile2);
            this.CheckIsMappableKey(configData.Keymap.Profile3);
            this.CheckIsMappableKey(configData.Keymap.Profile4);

            // The checks above only write log entries, and their return values are not combined.
            // This method therefore returns true whenever nothing throws.
            return true;
        }

        /// <summary>
        /// Load keymap from file. Throws exceptions corresponding to validity check results.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public ConfigData LoadKeymap(string path, int selectedProfileNo)
        {
            logger.Debug("Start");

            // ioManager supplies the file's text. Any exception from that read propagates as it
            // is.
            var jsonstr = this.ioManager.LoadFileAsString(path);
            var singleProfileConfigData = new SingleProfileConfigData();
            var configData = new ConfigData();
            try
            {
                // The same text is parsed into both shapes. Text that fails to parse becomes
                // FormatException, while other deserialization errors pass through.
                configData = JsonConvert.DeserializeObject<ConfigData>(jsonstr);
                singleProfileConfigData = JsonConvert.DeserializeObject<SingleProfileConfigData>(jsonstr);

            }
            catch (JsonReaderException)
            {
                throw new FormatException();
            }

            // SaveType taken from the all-profile parse chooses the path. A value that matches
            // neither constant gives InvalidConfigFileException.
            if (configData.SaveType == ConstDefinition.ConfigFileSaveType_Single)
            {
                this.CheckConfigFile_Single_Format(singleProfileConfigData);
                // After validation, the single profile replaces the slot at selectedProfileNo,
                // where 0 to 3 stand for Profile1 to Profile4. Any other number changes no slot,
                // and the data comes back as deserialized.
                switch (selectedProfileNo)
                {
                    case 0:
                        configData.Keymap.Profile1 = singleProfileConfigData.Keymap.Profile;
                        break;
                    case 1:
                        configData.Keymap.Profile2 = singleProfileConfigData.Keymap.Profile;
                        break;
                    case 2:
                        configData.Keymap.Profile3 = singleProfileConfigData.Keymap.Profile;
                        break;
                    case 3:
                        configData.Keymap.Profile4 = singleProfileConfigData.Keymap.Profile;
                        break;
                    default:
                        break;
                }
            }
            else if (configData.SaveType == ConstDefinition.ConfigFileSaveType_All)
            {
                // For the all save type, the parsed data is validated and returned without any
                // change.
                this.CheckConfigFile_All_Format(configData);
            }
            else
            {
                throw new InvalidConfigFileException();
            }

            logger.Debug("END");

            return configData;
        }

        public FirmData LoadFirmware(string path)
        {
            var firmData = new FirmData();

            try
            {
                // Any failure while reading or slicing the bytes, including one from ioManager,
                // becomes FormatException("Parse Error").
                var rawData = this.ioManager.LoadFileAsBytes(path);
                var extension = Path.GetExtension(path).ToLower();

                // Only .bin files (compared after ToLower) take a prefix from their first 4 bytes.
                // Other extensions keep the FWPrefix that a new FirmData holds.
                if (extension == ".bin")
                {
                    firmData.FWPrefix = rawData.Take(4).ToArray();
                }

                firmData.FilePath = path;
                firmData.FirmRawData = rawData;
                firmData.FirmSize = (uint)rawData.Length;
                // Fields are read relative to the end of the file. The 9 bytes starting 32 before
                // the end give the applicable keyboard. The version is the 2 bytes at end minus 16
                // and the 2 bytes at end minus 14, joined by a dot. Example: for a 1,000-byte file
                // these are bytes 968 to 976, then 984 to 985 and 986 to 987.
                firmData.AppliableKeyboard = Encoding.ASCII.GetString(rawData.Skip(rawData.Length - 32).Take(9).ToArray());
                firmData.FirmVersion = Encoding.ASCII.GetString(rawData.Skip(rawData.Length - 16).Take(2).ToArray()) + "." + Encoding.ASCII.GetString(rawData.Skip(rawData.Length - 14).Take(2).ToArray());
            }
            catch (Exception)
            {
                throw new FormatException("Parse Error");
            }

            // When checking is switched off, the firmware is returned with none of the checks
            // below.
            if (this.appConfigData.isCheckingFirmData == false)
            {
                return firmData;
            }

            // A NUL character in the version text means those bytes held zeros, and such a file is
            // rejected.
            if (firmData.FirmVersion.Contains("\0"))
            {
                throw new FormatException("Invalid FirmData.");
            }
            // The prefix is compared with ConstDefinition.FWPrefixData through toolUtility.
            if (this.toolUtility.CheckPrefix(ConstDefinition.FWPrefixData, firmData.FWPrefix) == false)
            {
                throw new FormatException("Invalid FirmData.");
            }
            // keyboardLibrary decides whether the firmware's target keyboard matches the current
            // type number. Both values go into the exception message.
            if (this.keyboardLibrary.IsInstallableKeyboard(keyboardData.TypeNumber, firmData.AppliableKeyboard) == false)
            {
                throw new MismatchKeyboardException(string.Format("Can't apply this firm to this keyboard (keyboard:{0}, firm:{1}", keyboardData.TypeNumber, firmData.AppliableKeyboard));
            }

            return firmData;
        }

        /// <summary>
        /// AppConfig.json読み込み
        /// </summary>
        /// <exception cref="System.IO.IOException"></exception>
        public void LoadAppConfig()
        {
            // The settings file sits in a fixed subfolder of the common application data folder,
            // with the path joined using forward slashes.
            var specialDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var configDir = specialDir + @"/TELDANEX/SYROVO/Studio";
            var settingFilePath = configDir + @"/" + "AppConfig.json";
            try
            {
                // The folder is created when absent, and an IOException there is rewrapped. Other
                // exception types from these calls pass through unchanged.
                if (Directory.Exists(configDir) == false)
                {
                    Directory.CreateDirectory(configDir);
                }
            }
            catch (IOException e)
            {
                throw new IOException("Can't Create Directory", e);
            }

            JObject settingJObject = new JObject();
            // A missing or blank file leaves an empty object, so every default field gets added
            // below and the file is written. Malformed JSON makes JObject.Parse throw, which is
            // not an IOException, so it is not rewrapped.
            if (File.Exists(settingFilePath))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(settingFilePath))
                    {
                        var jsonstr = sr.ReadToEnd();
                        if (string.IsNullOrWhiteSpace(jsonstr) == false)
                        {
                            settingJObject = JObject.Parse(jsonstr);
                        }
                    }
                }
                catch (IOException e)
                {
                    throw new IOException(@"Can't read AppConfig.json", e);
                }
            }

            // Serializing a new AppConfigData gives both the expected top-level names and their
            // default values.
            var defaultJObject = JObject.FromObject(new AppConfigData());

            // missingField
            var defaultFields = defaultJObject.Children()
                .Select(x => x.Path);
            // A field missing from the file takes its default value. Names found in the file but
            // absent from the defaults are kept as they are.
            var missingFeilds = defaultFields.Where(x => settingJObject.ContainsKey(x) == false);

            // The file is rewritten only when at least one field was added, so a complete file is
            // left untouched.
            if (missingFeilds.Count() > 0)
            {
                // 足りないプロパティをsettingJObjectに追加
                foreach (var field in missingFeilds)
                {
                    settingJObject.Add(field, defaultJObject.GetValue(field));
                }

                // 書き込む
                try
                {
                    // Overwrites the file with the merged object, formatted with indentation.
                    using (StreamWriter sw = new StreamWriter(settingFilePath))
                    {
                        sw.Write(settingJObject.ToString());
                    }
                }
                catch (IOException e)
                {
                    throw new IOException(@"Can't write AppConfig.json", e);
                }
            }

            // classに格納
            settingJObject.ToObject<AppConfigData>().CopyTo(appConfigData);
        }

        /// <summary>
        /// Uses the same path, folder creation and read as LoadAppConfig, but without filling in
        /// defaults. It sets isCheckingFunction, always rewrites the file and then reloads
        /// appConfigData from the result.
        /// </summary>
        public void UpdateIsCheckFn()
        {
            var specialDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var configDir = specialDir + @"/TELDANEX/SYROVO/Studio";
            var settingFilePath = configDir + @"/" + "AppConfig.json";
            try
            {
                if (Directory.Exists(configDir) == false)
                {
                    Directory.CreateDirectory(configDir);
                }
            }
            catch (IOException e)
            {
                throw new IOException("Can't Create Directory", e);
            }

            JObject settingJObject = new JObject();
            if (File.Exists(settingFilePath))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(settingFilePath))
                    {
                        var jsonstr = sr.ReadToEnd();
                        if (string.IsNullOrWhiteSpace(jsonstr) == false)
                        {
                            settingJObject = JObject.Parse(jsonstr);
                        }
                    }
                }
                catch (IOException e)
                {
                    throw new IOException(@"Can't read AppConfig.json", e);
                }
            }

            // The old entry is removed first because JObject.Add throws for a name that already
            // exists. The value added is the string "true".
            if (settingJObject.ContainsKey("isCheckingFunction"))
            {
                settingJObject.Remove("isCheckingFunction");
            }
            settingJObject.Add("isCheckingFunction", "true");

            // 書き込む
            try
            {
                // The file is written on every call, even when isCheckingFunction already held
                // that value.
                using (StreamWriter sw = new StreamWriter(settingFilePath))
                {
                    sw.Write(settingJObject.ToString());
                }
            }
            catch (IOException e)
            {
                throw new IOException(@"Can't write AppConfig.json", e);
            }

            // classに格納
            settingJObject.ToObject<AppConfigData>().CopyTo(appConfigData);
        }

    }
}
