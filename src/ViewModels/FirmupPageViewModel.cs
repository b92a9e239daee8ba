/*
 * Drives a firmware-update page. The user picks a firmware file, either from a dialog or from a
 * FirmDataPath navigation parameter. The page then shows the keyboard's version beside the file's
 * version, and a confirmed write sends the file to the keyboard through KeyboardDriver.Firmup.
 * UpdatePage turns the shared keyboardData, currentFirmData and appConfigData into the bound
 * visibility, version, path and write-button properties; LoadFirmdata, OnNavigatedTo and a
 * successful write call it after changing currentFirmData. After a successful write, Reloaded
 * reads the keyboard back into the shared keyboardData, and the selected profile is copied again
 * and redrawn. Profile and Fn selections and page entry publish Prism events for the virtual
 * keyboard and other views, and OnNavigatedTo subscribes a close-button listener that
 * OnNavigatedFrom removes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using PelreNor.Events;
using PelreNor.Events.Click;
using PelreNor.Events.EditMenu;
using PelreNor.Models.Definitions;
using PelreNor.Models;
using PelreNor.Properties;

namespace PelreNor.ViewModels
{
    /// <summary>
    /// KeepAlive = false makes Prism remove this view model from the region when navigating away.
    /// Together with IsNavigationTarget returning false, each visit gets a fresh instance, so
    /// fields such as currentFirmData and selectedProfileNo start at their initial values.
    /// </summary>
    [RegionMemberLifetime(KeepAlive = false)]
    class FirmupPageViewModel : BindableBase, INavigationAware
    {
        private ILogger logger;
        private IRegionManager regionManager;
        private IEventAggregator eventAggregator;
        private KeyboardData keyboardData;
        private KeyboardDriver keyboardDriver;
        private IMessageWindowGenerator messageWindowGenerator;
        private FileManager fileManager;
        private KeyboardLibrary keyboardLibrary;
        private AppConfigData appConfigData;
        private PropertyData propertyData;
        private UpdateChecker updateChecker;
        /// <summary>
        /// The parsed firmware file chosen by the user; null means none is loaded. UpdatePage uses
        /// null to hide the next version and disable writing, and WriteToSYROVO sets it back to
        /// null after a successful write so the page returns to that state.
        /// </summary>
        private FirmData currentFirmData;
        /// <summary>
        /// Passed unchanged to the Fn2 and Fn3 click events in ChangeFnkeySelectioCommand.
        /// </summary>
        private FnMode currentAssignKeyboardFnMode;

        /// <summary>
        /// Four entries, matching the indices 0 to 3 that ChangeProfileSelectionCommand and
        /// WriteToSYROVO switch on; an index outside that range matches no case and leaves the
        /// selected profile as it was.
        /// </summary>
        private List<string> profileName = new List<string>() { "Profile1", "Profile2", "Profile3", "Profile4"};
        private int selectedProfileNo = 0;
        private int selectedFnKeyNo = 0;

        private bool isGoToBackPageEnabled = true;

        /// <summary>
        /// Path shown for the loaded file; UpdatePage sets it to empty when currentFirmData is
        /// null.
        /// </summary>
        private string firmDataPath = "";
        private Visibility nextVersionVisibility = Visibility.Hidden;

        /// <summary>
        /// PrevVersion holds the version read from the keyboard and NextVersion the version in the
        /// loaded file; UpdatePage passes both strings to ToolUtility.CompareFirmVersion.
        /// </summary>
        private string prevVersion = "";
        private string nextVersion = "";


        private bool writeButtonIsEnabled = false;
        private ImageSource writeButtonImageSource;
        private Visibility versionCautionLabelVisibility = Visibility.Hidden;

        private Visibility prevVersionVisibility = Visibility.Hidden;
        private Visibility prevVersionBootVisibility = Visibility.Hidden;
        private Visibility pointingStickLineVisibility = Visibility.Hidden;

        /// <summary>
        /// Starts as the black cursor; UpdatePage and OnNavigatedTo switch it to the snow cursor
        /// when the keyboard library reports a non-black colour for keyboardData.TypeNumber.
        /// </summary>
        private ImageSource mouseCursorImage = new BitmapImage(new Uri(ConstDefinition.UrlForMouseCursorBlack));

        public FirmupPageViewModel(ILogger logger, IRegionManager regionManager, IEventAggregator eventAggregator, KeyboardData keyboardData,
                                    KeyboardDriver keyboardDriver, IMessageWindowGenerator messageWindowGenerator, FileManager fileManager, KeyboardLibrary keyboardLibrary,
                                        AppConfigData appConfigData, PropertyData propertyData, UpdateChecker updateChecker)
        {
            // Services are stored before SetCommands and UpdatePage run, because UpdatePage reads
            // keyboardData, keyboardLibrary and appConfigData.
            this.logger = logger;
            this.regionManager = regionManager;
            this.eventAggregator = eventAggregator;
            this.keyboardData = keyboardData;
            this.keyboardDriver = keyboardDriver;
            this.messageWindowGenerator = messageWindowGenerator;
            this.fileManager = fileManager;
            this.keyboardLibrary = keyboardLibrary;
            this.appConfigData = appConfigData;
            this.propertyData = propertyData;
            this.updateChecker = updateChecker;

            // Commands are created in the constructor so they exist before the view binds to them.
            // UpdatePage then runs with currentFirmData still null, which leaves the write button
            // inactive until a file is loaded.
            SetCommands();
            UpdatePage();
        }

        private void UpdatePage()
        {
            //PrevVersion
            if (keyboardData.RunningFirmware is RunningFirmwareState.AppFirmware)
            {
                // Application firmware is running: show the normal version label and allow going
                // back.
                PrevVersionVisibility = Visibility.Visible;
                PrevVersionBootVisibility = Visibility.Hidden;
                IsGoToBackPageEnabled = true;
            }
            else if (keyboardData.RunningFirmware is RunningFirmwareState.BootFirmware)
            {
                // Boot firmware is running: the boot label replaces the version label and going
                // back is disabled.
                PrevVersionVisibility = Visibility.Hidden;
                PrevVersionBootVisibility = Visibility.Visible;
                IsGoToBackPageEnabled = false;
            }
            else
            {
                // Any other state shows the boot label like the boot case, but still allows going
                // back.
                PrevVersionVisibility = Visibility.Hidden;
                PrevVersionBootVisibility = Visibility.Visible;
                IsGoToBackPageEnabled = true;
            }

            //MouseCursor
            if (keyboardLibrary.GetKeyboardColor(keyboardData.TypeNumber) == KeyboardColorType.Black)
            {
                MouseCursorImage = new BitmapImage(new Uri(ConstDefinition.UrlForMouseCursorBlack));
            }
            else
            {
                MouseCursorImage = new BitmapImage(new Uri(ConstDefinition.UrlForMouseCursorSnow));
            }

            if (currentFirmData == null)
            {
                // No file is loaded: only the keyboard's version is shown and the write button is
                // inactive. NextVersion keeps its previous text, but its label is hidden.
                NextVersionVisibility = Visibility.Hidden;
                PrevVersion = keyboardData.FirmVersion;
                FirmDataPath = "";
                WriteButtonIsEnabled = false;
                WriteButtonImageSource = new BitmapImage(new Uri(ConstDefinition.UrlForWriteToSYROVOButtonInactive));
                VersionCautionLabelVisibility = Visibility.Hidden;
            }
            else
            {
                // A file is loaded: start from an enabled write button and a hidden caution, then
                // the version check below may turn them off.
                NextVersionVisibility = Visibility.Visible;

                PrevVersion = keyboardData.FirmVersion;
                NextVersion = currentFirmData.FirmVersion;
                FirmDataPath = currentFirmData.FilePath;
                WriteButtonIsEnabled = true;
                WriteButtonImageSource = new BitmapImage(new Uri(ConstDefinition.UrlForWriteToSYROVOButtonActive));
                VersionCautionLabelVisibility = Visibility.Hidden;

                WriteButtonIsEnabled = true;

                try
                {
                    // The comparison runs only while application firmware is running; in boot or
                    // other states the caution stays hidden and writing stays enabled. A result of
                    // 0 or more shows the caution label, while a negative result leaves it hidden.
                    if (keyboardData.RunningFirmware is RunningFirmwareState.AppFirmware && 0 <= ToolUtility.CompareFirmVersion(PrevVersion, NextVersion))
                    {
                        VersionCautionLabelVisibility = Visibility.Visible;

                        // With isCheckingFirmVersion set, the caution also blocks writing; without
                        // it the user sees the caution but may still write.
                        if (appConfigData.isCheckingFirmVersion)
                        {
                            WriteButtonIsEnabled = false;
                            WriteButtonImageSource = new BitmapImage(new Uri(ConstDefinition.UrlForWriteToSYROVOButtonInactive));
                        }
                    }
                }
                catch (FormatException e)
                {
                    // A version string that CompareFirmVersion cannot parse throws
                    // FormatException. Writing is then disabled, the next version is hidden and
                    // message 9014 is shown, the same message LoadFirmdata shows for a bad file.
                    // currentFirmData itself stays set.
                    logger.ErrorByException(e);

                    WriteButtonIsEnabled = false;
                    WriteButtonImageSource = new BitmapImage(new Uri(ConstDefinition.UrlForWriteToSYROVOButtonInactive));
                    NextVersionVisibility = Visibility.Hidden;

                    messageWindowGenerator.ShowMessage9014();
                }
            }
        }
        
        /// <summary>
        /// SetProperty from Prism's BindableBase stores the value and raises PropertyChanged only
        /// when it differs. Changing this index does not switch profiles by itself;
        /// ChangeProfileSelectionCommand reads it.
        /// </summary>
        public int SelectedProfileNo
        {
            get
            {
                return selectedProfileNo;
            }
            set
            {
                SetProperty(ref selectedProfileNo, value);
            }
        }

        public List<string> ProfileName
        {
            get
            {
                return profileName;
            }
            set
            {
                SetProperty(ref profileName, value);
            }
        }
        
        /// <summary>
        /// Index read by ChangeFnkeySelectioCommand; values other than 0 to 3 publish nothing.
        /// </summary>
        public int SelectedFnKeyNo
        {
            get
            {
                return selectedFnKeyNo;
            }
            set
            {
                SetProperty(ref selectedFnKeyNo, value);
            }
        }

        /// <summary>
        /// Set false while boot firmware runs or after an MCUFirmUpFailed write result.
        /// </summary>
        public bool IsGoToBackPageEnabled
        {
            get
            {
                return isGoToBackPageEnabled;
            }
            set
            {
                SetProperty(ref isGoToBackPageEnabled, value);
            }
        }

        public string FirmDataPath
        {
            get
            {
                return firmDataPath;
            }
            set
            {
                SetProperty(ref firmDataPath, value);
            }
        }

        public Visibility NextVersionVisibility
        {
            get
            {
                return nextVersionVisibility;
            }
            set
            {
                SetProperty(ref nextVersionVisibility, value);
            }
        }

        public string PrevVersion
        {
            get
            {
                return prevVersion;
            }
            set
            {
                SetProperty(ref prevVersion, value);
            }
        }

        public string NextVersion
        {
            get
            {
                return nextVersion;
            }
            set
            {
                SetProperty(ref nextVersion, value);
            }
        }
        
        /// <summary>
        /// Enabled only when a file is loaded and the version comparison did not throw, and, while
        /// application firmware runs, either the comparison is below 0 or isCheckingFirmVersion is
        /// off. WriteButtonImageSource is always set together with it.
        /// </summary>
        public bool WriteButtonIsEnabled
        {
            get
            {
                return writeButtonIsEnabled;
            }
            set
            {
                SetProperty(ref writeButtonIsEnabled, value);
            }
        }
        
        public ImageSource WriteButtonImageSource
        {
            get
            {
                return writeButtonImageSource;
            }
            set
            {
                SetProperty(ref writeButtonImageSource, value);
            }
        }

        /// <summary>
        /// Shown when CompareFirmVersion(PrevVersion, NextVersion) returns 0 or more while
        /// application firmware runs.
        /// </summary>
        public Visibility VersionCautionLabelVisibility
        {
            get
            {
                return versionCautionLabelVisibility;
            }
            set
            {
                SetProperty(ref versionCautionLabelVisibility, value);
            }
        }

        /// <summary>
        /// UpdatePage sets PrevVersionVisibility and PrevVersionBootVisibility as a pair, so
        /// exactly one of them is visible after it runs.
        /// </summary>
        public Visibility PrevVersionVisibility
        {
            get
            {
                return prevVersionVisibility;
            }
            set
            {
                SetProperty(ref prevVersionVisibility, value);
            }
        }

        public Visibility PrevVersionBootVisibility
        {
            get
            {
                return prevVersionBootVisibility;
            }
            set
            {
                SetProperty(ref prevVersionBootVisibility, value);
            }
        }

        /// <summary>
        /// Changed only by the show and hide pointing-stick-line commands.
        /// </summary>
        public Visibility PointingStickLineVisibility
        {
            get
            {
                return pointingStickLineVisibility;
            }
            set
            {
                SetProperty(ref pointingStickLineVisibility, value);
            }
        }

        public ImageSource MouseCursorImage
        {
            get
            {
                return mouseCursorImage;
            }
            set
            {
                SetProperty(ref mouseCursorImage, value);
            }
        }

        /*
         * Commands
         */
        private void SetCommands()
        {
            // Each command wraps a method of this class, and none is given a CanExecute delegate.
            GoToBackPageCommand = new Prism.Commands.DelegateCommand(GoToBackPage);
            LoadFirmdataCommand = new Prism.Commands.DelegateCommand(LoadFirmdata);
            WriteToSYROVOCommand = new Prism.Commands.DelegateCommand(WriteToSYROVO);
            ChangeProfileSelectionDelegateCommand = new Prism.Commands.DelegateCommand(ChangeProfileSelectionCommand);
            ChangeFnkeySelectionDelegateCommand = new Prism.Commands.DelegateCommand(ChangeFnkeySelectioCommand);
            // ShowFirmUpPageCommand reuses ShowFirmUpPage, the same restore step WriteToSYROVO
            // runs before each result message.
            ShowFirmUpPageCommand = new Prism.Commands.DelegateCommand(ShowFirmUpPage);
            ShowPointingStickLineDelegateCommand = new Prism.Commands.DelegateCommand(ShowPointingStickLineCommand);
            HidePointingStickLineDelegateCommand = new Prism.Commands.DelegateCommand(HidePointingStickLineCommand);
        }

        /*
         * Commands
         */
        public Prism.Commands.DelegateCommand GoToBackPageCommand { private set; get; }
        public Prism.Commands.DelegateCommand LoadFirmdataCommand { private set; get; }
        public Prism.Commands.DelegateCommand WriteToSYROVOCommand { private set; get; }
        public Prism.Commands.DelegateCommand ChangeProfileSelectionDelegateCommand { private set; get; }
        public Prism.Commands.DelegateCommand ChangeFnkeySelectionDelegateCommand { private set; get; }
        public Prism.Commands.DelegateCommand ShowFirmUpPageCommand { private set; get; }

        public Prism.Commands.DelegateCommand ShowPointingStickLineDelegateCommand { get; private set; }
        public Prism.Commands.DelegateCommand HidePointingStickLineDelegateCommand { get; private set; }

        /*
         * Methods
         */
        private void GoToBackPage()
        {
            // Navigating away with KeepAlive = false discards this instance, together with any
            // loaded file.
            logger.Debug("Go to Start Page");
            regionManager.RequestNavigate("MainRegion", "StartPage");
        }

        /// <summary>
        /// Runs after a successful write. It reads all keyboard values back on a worker thread,
        /// then stores firmVersion in the keyboard. Only when both steps succeed does it copy the
        /// fresh data into the shared keyboardData; otherwise it returns false and leaves
        /// keyboardData untouched.
        /// </summary>
        public async Task<bool> Reloaded(string firmVersion)
        {
            // The placeholder object is replaced by the driver's result; a null result means no
            // keyboard data was read.
            var result = new KeyboardData();

            await Task.Run(() => result = keyboardDriver.GetAllKeyboardInformation());

            if (result is null)
            {
                logger.Error("Can't load any keyboard.");
                return false;
            }

            if (!keyboardDriver.SetAppFirmVersion(firmVersion))
            {
                logger.Error("FirmVersion write failed");
                return false;
            }
            // FirmVersion is set from the argument after the read-back, so keyboardData carries
            // the version just written.
            result.FirmVersion = firmVersion;
            // CopyTo writes into the existing keyboardData instance held by this class, so that
            // reference stays the same.
            result.CopyTo(keyboardData);

            return true;
        }

        private void ShowFirmUpPage()
        {
            // Finds the application window that is minimized, if any, and returns it to normal
            // state. WriteToSYROVO calls this before showing each result message.
            var MainWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.WindowState == WindowState.Minimized);

            if (MainWindow != null)
            {
                MainWindow.WindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// The pointing-stick line visibility is driven only by this command and the hide command
        /// below.
        /// </summary>
        public void ShowPointingStickLineCommand()
        {
            PointingStickLineVisibility = Visibility.Visible;
        }

        public void HidePointingStickLineCommand()
        {
            PointingStickLineVisibility = Visibility.Hidden;
        }

        private void LoadFirmdata()
        {
            // An empty string from the dialog ends the method with nothing changed.
            var filePath = messageWindowGenerator.ShowOpenFileDialog(Resources.FirmupPage_FileDialog_Filter);
            if (filePath is "")
            {
                return;
            }

            // The length check, the log lines and LoadFirmware all use this absolute form of the
            // path.
            filePath = Path.GetFullPath(filePath);

            // A path failing IsValidLength against ConstDefinition.MaxLength_FilePath shows
            // message 9018 and loads nothing. The log reports the length in text elements.
            if (!filePath.IsValidLength(ConstDefinition.MaxLength_FilePath))
            {
                logger.Error($"Filesize is too long. The length is {filePath.LengthInTextElements()}");
                messageWindowGenerator.ShowMessage9018();
                return;
            }

            try
            {
                // currentFirmData is assigned only if LoadFirmware returns. On any caught
                // exception, any previously loaded file stays in currentFirmData and the page is
                // not refreshed. Exceptions other than the three caught here propagate.
                currentFirmData = fileManager.LoadFirmware(filePath);
            }
            catch (FormatException e)
            {
                // Format and keyboard-mismatch errors both show message 9014; read errors show
                // 9004.
                logger.Error($"Filepath : {filePath} , Length : {filePath.LengthInTextElements()}");
                logger.ErrorByException(e);
                messageWindowGenerator.ShowMessage9014();
                return;
            }
            catch (MismatchKeyboardException e)
            {
                logger.Error($"Filepath : {filePath} , Length : {filePath.LengthInTextElements()}");
                logger.ErrorByException(e);
                messageWindowGenerator.ShowMessage9014();
                return;
            }
            catch (IOException e)
            {
                logger.Error($"Filepath : {filePath} , Length : {filePath.LengthInTextElements()}");
                logger.ErrorByException(e);
                messageWindowGenerator.ShowMessage9004();
                return;
            }

            // Refreshes versions, path, caution and the write button for the new file.
            UpdatePage();
        }

        /// <summary>
        /// Once StartProcessingEvent is published, each return path below publishes
        /// StopProcessingEvent, so the processing state is closed on failure as well as success.
        /// </summary>
        private async void WriteToSYROVO()
        {
            // Message 1002 asks for confirmation; RightOrClose returns before anything is sent.
            if (messageWindowGenerator.ShowMessage1002() is MessageWindowResult.RightOrClose)
            {
                return;
            }

            eventAggregator.GetEvent<StartProcessingEvent>().Publish(new StartProcessingEventEntity(Resources.FirmupPage_WritingSYROVO_DetailUpLabel, Resources.FirmupPage_WritingSYROVO_DetailBottomLabel));
            // Firmup receives the loaded file and the current keyboard data and reports a
            // WriteToSYROVOResult.
            var result = await keyboardDriver.Firmup(currentFirmData, keyboardData);
            if (result != WriteToSYROVOResult.Success)
            {
                // Any failure marks the keyboard as running boot firmware, restores the window and
                // shows a message: 9023 for NeedToRestartError and 9009 otherwise. Only
                // MCUFirmUpFailed also disables going back. UpdatePage is not called here, so the
                // version labels keep their earlier state.
                if (result is WriteToSYROVOResult.NeedToRestartError)
                {
                    ShowFirmUpPage();
                    keyboardData.RunningFirmware = RunningFirmwareState.BootFirmware;
                    messageWindowGenerator.ShowMessage9023();
                }
                else if (result is WriteToSYROVOResult.MCUFirmUpFailed)
                {
                    ShowFirmUpPage();
                    keyboardData.RunningFirmware = RunningFirmwareState.BootFirmware;
                    IsGoToBackPageEnabled = false;
                    messageWindowGenerator.ShowMessage9009();
                }
                else
                {
                    ShowFirmUpPage();
                    keyboardData.RunningFirmware = RunningFirmwareState.BootFirmware;
                    messageWindowGenerator.ShowMessage9009();
                }
                eventAggregator.GetEvent<StopProcessingEvent>().Publish();
                return;
            }

            // A write whose read-back or version store fails is handled like a failed write with
            // message 9009, but going back keeps its current setting.
            if (!await Reloaded(currentFirmData.FirmVersion))
            {
                keyboardData.RunningFirmware = RunningFirmwareState.BootFirmware;
                ShowFirmUpPage();
                messageWindowGenerator.ShowMessage9009();
                eventAggregator.GetEvent<StopProcessingEvent>().Publish();
                return;
            }

            // The processing indicator is stopped before message 1004 is shown.
            eventAggregator.GetEvent<StopProcessingEvent>().Publish();
            ShowFirmUpPage();
            messageWindowGenerator.ShowMessage1004();

            //Update data
            switch (SelectedProfileNo)
            {
                // After Reloaded copied fresh data into keyboardData, the profile at
                // SelectedProfileNo is copied into Property.SelectedProfile again; for example,
                // index 2 copies Profile3.
                case 0:
                    keyboardData.Keymap.Profile1.CopyTo(keyboardData.Property.SelectedProfile);
                    break;

                case 1:
                    keyboardData.Keymap.Profile2.CopyTo(keyboardData.Property.SelectedProfile);
                    break;

                case 2:
                    keyboardData.Keymap.Profile3.CopyTo(keyboardData.Property.SelectedProfile);
                    break;

                case 3:
                    keyboardData.Keymap.Profile4.CopyTo(keyboardData.Property.SelectedProfile);
                    break;
            }
            // These are set after the profile copy. Clearing currentFirmData makes UpdatePage
            // below hide the next version and disable writing.
            keyboardData.FirmVersion = currentFirmData.FirmVersion;
            keyboardData.RunningFirmware = RunningFirmwareState.AppFirmware;
            currentFirmData = null;

            // Redraws the virtual keyboard from the refreshed data and keeps it non-interactive,
            // as OnNavigatedTo does.
            eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(
                new UpdateVirtualKeyboardEventEntity(keyboardData, keyboardData.Property.SelectedProfile, propertyData, true));
            eventAggregator.GetEvent<ChangeVirtualKeyboardInteractiveEvent>().Publish(new ChangeVirtualKeyboardInteractiveEventEntity(false));
            UpdatePage();

            // The update check is awaited, so ChangeHelpMenuButtonEnabledEvent is published only
            // after IsNeedToUpdate has its new value.
            propertyData.IsNeedToUpdate = await updateChecker.CheckUpdateResult();
            eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Publish(new ChangeHelpMenuButtonEnabledEventEntity());

        }

        /// <summary>
        /// Stores the profile index in propertyData and redraws the virtual keyboard with that
        /// profile. The false flag differs from the true that WriteToSYROVO passes after a write.
        /// </summary>
        public void ChangeProfileSelectionCommand()
        {
            // ProfileNo is stored before the switch, so it changes even for an index outside 0 to
            // 3 that publishes nothing.
            propertyData.ProfileNo = SelectedProfileNo;
            switch (SelectedProfileNo)
            {
                case 0:
                    keyboardData.Keymap.Profile1.CopyTo(keyboardData.Property.SelectedProfile);
                    eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(
                        new UpdateVirtualKeyboardEventEntity(keyboardData, keyboardData.Property.SelectedProfile, propertyData, false)
                    );
                    break;

                case 1:
                    keyboardData.Keymap.Profile2.CopyTo(keyboardData.Property.SelectedProfile);
                    eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(
                        new UpdateVirtualKeyboardEventEntity(keyboardData, keyboardData.Property.SelectedProfile, propertyData, false)
                    );
                    break;

                case 2:
                    keyboardData.Keymap.Profile3.CopyTo(keyboardData.Property.SelectedProfile);
                    eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(
                        new UpdateVirtualKeyboardEventEntity(keyboardData, keyboardData.Property.SelectedProfile, propertyData, false)
                    );
                    break;

                case 3:
                    keyboardData.Keymap.Profile4.CopyTo(keyboardData.Property.SelectedProfile);
                    eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(
                        new UpdateVirtualKeyboardEventEntity(keyboardData, keyboardData.Property.SelectedProfile, propertyData, false)
                    );
                    break;
            }

        }

        public void ChangeFnkeySelectioCommand()
        {
            // FnkeyNo is stored first. Indices 0 and 1 send the Fn key event with Normal or
            // WithFn1, while 2 and 3 send the Fn2 and Fn3 events carrying
            // currentAssignKeyboardFnMode.
            propertyData.FnkeyNo = SelectedFnKeyNo;
            switch(SelectedFnKeyNo)
            {
                case 0:
                    eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Publish(new ClickVirtualFnKeyEventEntity(FnMode.Normal));
                    break;
                case 1:
                    eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Publish(new ClickVirtualFnKeyEventEntity(FnMode.WithFn1));
                    break;
                case 2:
                    eventAggregator.GetEvent<ClickVirtualFn2KeyEvent>().Publish(new ClickVirtualFn2KeyEventEntity(currentAssignKeyboardFnMode));
                    break;
                case 3:
                    eventAggregator.GetEvent<ClickVirtualFn3KeyEvent>().Publish(new ClickVirtualFn3KeyEventEntity(currentAssignKeyboardFnMode));
                    break;
            }
        }

        private void Subscribe()
        {
            // ThreadOption.UIThread runs the listener on the UI thread whichever thread publishes
            // the click. Unsubscribe in OnNavigatedFrom removes this subscription.
            eventAggregator.GetEvent<ClickCloseButtonEvent>()
                .Subscribe(ClickCloseButtonEventListener, ThreadOption.UIThread);

            // Update dipswitch
            eventAggregator.GetEvent<UpdateDipSwitchEvent>().Publish(new UpdateDipSwitchEventEntity(keyboardData.DipSwitch, "KeymapDipSwitch"));

            // Update PointingStickTap
            eventAggregator.GetEvent<UpdatePointingStickTapEvent>().Publish(new UpdatePointingStickTapEventEntity(keyboardData.PointingStickTap, "PointingStickTap"));
            
            // Update GesturePad
            eventAggregator.GetEvent<UpdateGesturePadEvent>().Publish(new UpdateGesturePadEventEntity(keyboardData.GesturePad, "GesturePad"));

            // This event is also published after a write in WriteToSYROVO.
            eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Publish(new ChangeHelpMenuButtonEnabledEventEntity());
        }

        private void Unsubscribe()
        {
            eventAggregator.GetEvent<ClickCloseButtonEvent>()
                           .Unsubscribe(ClickCloseButtonEventListener);
        }

        /// <summary>
        /// Turns a close-button click into a request to close the main window.
        /// </summary>
        private void ClickCloseButtonEventListener()
        {
            eventAggregator.GetEvent<CloseMainWindowEvent>().Publish();
        }

        /// <summary>
        /// Returning false makes Prism create a new instance for each navigation to this page
        /// instead of reusing one.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Pairs with Subscribe in OnNavigatedTo, so the close-button listener is removed when
            // the page is left.
            Unsubscribe();
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // After subscribing, profile 1 becomes the selected profile and is drawn, matching
            // selectedProfileNo starting at 0 in the fresh instance.
            Subscribe();

            propertyData.ProfileNo = 0;
            keyboardData.Keymap.Profile1.CopyTo(keyboardData.Property.SelectedProfile);
            eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(keyboardData, keyboardData.Property.SelectedProfile, propertyData, false));
            
            // The virtual keyboard is made non-interactive on this page.
            eventAggregator.GetEvent<ChangeVirtualKeyboardInteractiveEvent>().Publish(new ChangeVirtualKeyboardInteractiveEventEntity(false));

            // The same colour check as in UpdatePage, repeated here because UpdatePage below runs
            // only when a file loads.
            if (keyboardLibrary.GetKeyboardColor(keyboardData.TypeNumber) == KeyboardColorType.Black)
            {
                MouseCursorImage = new BitmapImage(new Uri(ConstDefinition.UrlForMouseCursorBlack));
            }
            else
            {
                MouseCursorImage = new BitmapImage(new Uri(ConstDefinition.UrlForMouseCursorSnow));
            }

            // Load firm data
            string firmDataPath = navigationContext.Parameters["FirmDataPath"] as string;

            // File.Exists returns false for a null path, so navigating without the FirmDataPath
            // parameter leaves no file loaded. A file that fails its checks is reported as in
            // LoadFirmdata.
            if (File.Exists(firmDataPath))
            {
                // The path is shown before loading and stays shown if loading fails; versions and
                // the write button are refreshed only by UpdatePage on success.
                FirmDataPath = firmDataPath;
                try
                {
                    currentFirmData = fileManager.LoadFirmware(firmDataPath);
                }
                catch (Exception e) when (e is FormatException || e is MismatchKeyboardException)
                {
                    logger.ErrorByException(e);
                    messageWindowGenerator.ShowMessage9014();
                    return;
                }
                catch (IOException e)
                {
                    logger.ErrorByException(e);
                    messageWindowGenerator.ShowMessage9004();
                    return;
                }
                // Refreshes the page for the loaded file, which also sets the path label from
                // currentFirmData.FilePath.
                UpdatePage();
            }
        }
    }
}
