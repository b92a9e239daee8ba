/*
 * Runs the start page. On first load it reads all keyboard information through the driver,
 * retrying until a read succeeds or the user closes the app, and then checks for updates. A
 * keyboard running its boot firmware is sent to the firmware page; otherwise the stored Fn layers
 * are scanned for changed media keys. Every path that reaches the end publishes events so the
 * virtual keyboard views redraw from the shared KeyboardData, and then enables the two navigation
 * buttons. Profile and Fn combo selections are written to the shared PropertyData and forwarded as
 * events. Subscriptions are added at construction and on arrival, removed on departure, and
 * guarded by a flag against being added twice.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PelreNor.Events;
using PelreNor.Models;
using PelreNor.Models.Definitions;
using PelreNor.Properties;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PelreNor.ViewModels {

    /// <summary>
    /// KeepAlive false together with IsNavigationTarget returning false means Prism removes this
    /// page from the region when leaving and creates a fresh instance on each navigation to
    /// StartPage.
    /// </summary>
    [RegionMemberLifetime(KeepAlive = false)]
    internal class StartPageViewModel : BindableBase, INavigationAware {

        #region Definition

        #endregion


        #region Fields

        private ILogger logger;
        private IIOManager ioManager;
        private IRegionManager regionManager;

        private KeyboardData keyboardData;
        private KeyboardDriver keyboardDriver;

        public IEventAggregator eventAggregator;
        private ToolUtility toolUtility;
        private ResourceManager resourceManager;
        private IMessageWindowGenerator messageWindowGenerator;
        private KeyboardLibrary keyboardLibrary;
        private AppConfigData appConfigData;
        private FileManager fileManager;
        private PropertyData propertyData;
        private UpdateChecker updateChecker;

        //Combo
        private string keyboardLabel = "";
        /// <summary>
        /// Index from the profile combo: 0 to 3 map to Profile1 to Profile4 in
        /// ChangeProfileSelectionCommand, and any other value only updates propertyData.ProfileNo.
        /// </summary>
        private int selectedProfileNo = 0;
        /// <summary>
        /// Index from the Fn combo: 0 is the plain layer, and 1 to 3 are Fn1 to Fn3 in
        /// ChangeFnkeySelectioCommand.
        /// </summary>
        private int selectedFnKeyNo = 0;
        /// <summary>
        /// Four display names, one per combo index used by SelectedProfileNo.
        /// </summary>
        private List<string> profileName = new List<string>() { "Profile1", "Profile2", "Profile3", "Profile4" };

        // state
        private bool goToFirmupButtonIsEnabled = false;
        /// <summary>
        /// Both button flags start false, so the buttons stay disabled until EnableButtons runs
        /// after a successful load or on navigation with data already loaded.
        /// </summary>
        private bool goToKeymapButtonIsEnabled = false;
        public KeymapPageState currentKeymapPageState;

        // for keymap page
        private FnMode fnModeForVirtualKey;
        /// <summary>
        /// Keeps Subscribe and Unsubscribe idempotent, so repeated navigation and the finalizer
        /// cannot double-register or double-remove listeners.
        /// </summary>
        private bool isSubscribed = false;


        //Suppot
        private Visibility pointingStickLineVisibility = Visibility.Hidden;
        /// <summary>
        /// Black cursor image by default; Loaded replaces it according to the keyboard's colour.
        /// </summary>
        private ImageSource mouseCursorImage = new BitmapImage(new Uri(ConstDefinition.UrlForMouseCursorBlack));

        #endregion Fields 


        #region Properties 
        #endregion Properties 


        #region Constructors

        public StartPageViewModel(
            ILogger logger,
            IIOManager ioManager,
            IRegionManager regionManager,
            KeyboardData keyboardData,
            KeyboardDriver keyboardDriver,
            IEventAggregator eventAggregator,
            ToolUtility toolUtility,
            ResourceManager resourceManager,
            IMessageWindowGenerator messageWindowGenerator,
            KeyboardLibrary keyboardLibrary,
            AppConfigData appConfigData,
            FileManager fileManager,
            PropertyData propertyData,
            UpdateChecker updateChecker) {

            this.logger = logger;
            this.ioManager = ioManager;

            this.regionManager = regionManager;

            this.keyboardData = keyboardData;
            this.keyboardDriver = keyboardDriver;

            this.eventAggregator = eventAggregator;
            this.toolUtility = toolUtility;
            this.resourceManager = resourceManager;
            this.messageWindowGenerator = messageWindowGenerator;
            this.keyboardLibrary = keyboardLibrary;
            this.appConfigData = appConfigData;
            this.fileManager = fileManager;
            this.propertyData = propertyData;
            this.updateChecker = updateChecker;

            // The level is applied before the first log call so that the "Initialized" debug line
            // already obeys the configured level.
            logger.SetLogLevel(appConfigData.logLevel);

            logger.Debug("Initialized");
            // Commands are created here so they exist before the view binds to them.
            SetCommands();
            Subscribe();
        }

        ~StartPageViewModel() {
            // Removes any subscriptions still active when the object is finalized.
            Unsubscribe();
        }
        #endregion Constructors 


        #region Events

        public async Task Loaded() {
            logger.Info("------------------------------------------------------");
            logger.Info($"Version: {ToolUtility.GetToolVersion()}");
            logger.Info($"LCID: {Thread.CurrentThread.CurrentUICulture.LCID.ToString()}");
            logger.Info($"Language: {ToolUtility.GetSystemLocale(false)}");
            // The whole load sequence runs only once per application, because the loaded
            // KeyboardData is shared; later visits skip straight to the cursor and keyboard
            // refresh below.
            if (keyboardData.IsLoaded() == false) {

                eventAggregator.GetEvent<StartProcessingEvent>().Publish(new StartProcessingEventEntity(Resources.StartPage_LoadingKeyboardLabel, ""));

                //Load data from Keyboard
                bool successLoading = false;
                while (successLoading == false) {
                    var result = new KeyboardData();
                    // result starts as an empty object but is replaced by the driver's return
                    // value, and null means no keyboard could be read.
                    await Task.Run(() => result = keyboardDriver.GetAllKeyboardInformation());
                    if (result == null) {
                        logger.Debug("Can't load any keyboard.");
                        // Closing or choosing the right-hand button of message 9001 closes the
                        // main window and abandons loading; any other answer repeats the while
                        // loop and tries the driver again.
                        if (messageWindowGenerator.ShowMessage9001() == MessageWindowResult.RightOrClose) {
                            eventAggregator.GetEvent<CloseMainWindowEvent>().Publish();
                            return;
                        }

                    }
                    else {
                        // Copying into the existing instance rather than replacing it keeps every
                        // holder of the shared KeyboardData reference in sync.
                        result.CopyTo(keyboardData);
                        successLoading = true;
                    }
                }

                //Check need to update
                propertyData.IsNeedToUpdate = await updateChecker.CheckUpdateResult();

                //if boot mode, go Firmup Page.
                if (keyboardData.RunningFirmware == RunningFirmwareState.BootFirmware) {
                    //Boot Firm mode Message.
                    messageWindowGenerator.ShowMessage1014();

                    //Check Boot Firm ver.
                    var bootFirmVersion = await keyboardDriver.GetMCUBootloaderVersion();
                    logger.Info("BootFirmVersion :" + bootFirmVersion.ToString());

                    // Only for this one model and bootloader version does the user have to choose
                    // the model type before flashing, because the type decides which default
                    // keymap is loaded.
                    if (keyboardData.TypeNumber.Equals("PD-ID120B") && bootFirmVersion.Equals("13")) {
                        var messageResult = MessageWindowResult.RightOrClose;
                        // Repeats until message 1017 returns something other than RightOrClose;
                        // messageResult starts as RightOrClose, so the body runs at least once.
                        do {
                            //Boot Firm ger13 Message.
                            var MesResult = messageWindowGenerator.ShowMessage1016();
                            if (MesResult == MessageWindowResult.Center) {
                                keyboardData.TypeNumber = "PD-ID100B";
                            }
                            else if (MesResult == MessageWindowResult.Left) {
                                keyboardData.TypeNumber = "PD-ID120B";
                            }
                            else {
                                // In a do-while, continue jumps to the condition, and
                                // messageResult is still RightOrClose here, so an unrecognised
                                // answer simply shows message 1016 again.
                                continue;
                            }

                            // The resource name is built from the layout of the chosen type: an
                            // English layout yields ".../KeymapDatas/English00.json", and any
                            // other layout yields ".../KeymapDatas/Japanese0.json".
                            var filePath = "pack://application:,,,/Resources/KeymapDatas/";
                            var id = keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber);
                            if (id == KeyboardLayoutType.English) {
                                filePath = filePath + "English00";
                            }
                            else {
                                filePath = filePath + "Japanese0";
                            }
                            filePath = filePath + ".json";

                            try {
                                var json = ioManager.LoadResourceFileAsString(filePath);
                                keyboardData.Keymap = JsonConvert.DeserializeObject<KeymapData>(json);
                            }
                            catch (Exception) {
                                // Any failure to read or deserialize the resource is reported as
                                // EnvironmentBrokenException naming the path, which leaves Loaded
                                // without stopping the processing overlay or navigating.
                                throw new EnvironmentBrokenException(string.Format("{0} is not found", filePath));
                            }

                            messageResult = messageWindowGenerator.ShowMessage1017(keyboardData.TypeNumber);

                        } while (messageResult == MessageWindowResult.RightOrClose);
                    }

                    // The overlay started before loading is stopped first, and return skips the Fn
                    // check, the keyboard refresh and button enabling, so this page stays inactive
                    // while the firmware page is shown.
                    eventAggregator.GetEvent<StopProcessingEvent>().Publish();
                    regionManager.RequestNavigate("MainRegion", "FirmupPage");
                    return;
                }


                //Check Default Fn Functions.
                if (fileManager.appConfigData.isCheckingFunction == false) {

                    // Defaults are looked up for the connected model, DIP switch setting and
                    // firmware version, so the comparison is against what that exact configuration
                    // would ship with.
                    var setting = keyboardLibrary.LoadDefaultKeymapData(keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion);

                    // Twelve calls cover the three Fn layers of each of the four profiles,
                    // comparing each default layer with the one read from the keyboard.
                    UpdateisCheckingFunction(setting.Profile1.WithFn1, keyboardData.Keymap.Profile1.WithFn1);
                    UpdateisCheckingFunction(setting.Profile1.WithFn2, keyboardData.Keymap.Profile1.WithFn2);
                    UpdateisCheckingFunction(setting.Profile1.WithFn3, keyboardData.Keymap.Profile1.WithFn3);

                    UpdateisCheckingFunction(setting.Profile2.WithFn1, keyboardData.Keymap.Profile2.WithFn1);
                    UpdateisCheckingFunction(setting.Profile2.WithFn2, keyboardData.Keymap.Profile2.WithFn2);
                    UpdateisCheckingFunction(setting.Profile2.WithFn3, keyboardData.Keymap.Profile2.WithFn3);

                    UpdateisCheckingFunction(setting.Profile3.WithFn1, keyboardData.Keymap.Profile3.WithFn1);
                    UpdateisCheckingFunction(setting.Profile3.WithFn2, keyboardData.Keymap.Profile3.WithFn2);
                    UpdateisCheckingFunction(setting.Profile3.WithFn3, keyboardData.Keymap.Profile3.WithFn3);

                    UpdateisCheckingFunction(setting.Profile4.WithFn1, keyboardData.Keymap.Profile4.WithFn1);
                    UpdateisCheckingFunction(setting.Profile4.WithFn2, keyboardData.Keymap.Profile4.WithFn2);
                    UpdateisCheckingFunction(setting.Profile4.WithFn3, keyboardData.Keymap.Profile4.WithFn3);
                }

                // Pairs with the StartProcessingEvent published at the top of this branch; when
                // data was already loaded neither event is sent.
                eventAggregator.GetEvent<StopProcessingEvent>().Publish();
            }


            // The cursor image matches the keyboard colour: black keyboards use the black cursor
            // and every other colour uses the snow cursor.
            if (keyboardLibrary.GetKeyboardColor(keyboardData.TypeNumber) == KeyboardColorType.Black) {
                MouseCursorImage = new BitmapImage(new Uri(ConstDefinition.UrlForMouseCursorBlack));
            }
            else {
                MouseCursorImage = new BitmapImage(new Uri(ConstDefinition.UrlForMouseCursorSnow));
            }

            // The refresh and enabled buttons happen on every call that gets here, both after a
            // first load and when data was already loaded.
            UpdateKeyboard();
            EnableButtons();
        }

        /// <summary>
        /// For check Fn functions.
        /// </summary>
        /// <param name="defaultProfileData"></param>
        /// <param name="currentProfileData"></param>
        public void UpdateisCheckingFunction(int[] defaultProfileData, int[] currentProfileData) {
            // Sets and persists the isCheckingFunction flag when the current layer differs from
            // the default at some slot and that slot holds Volume Up, Volume Down or Mute.
            // Example: default [a, b] and current [a, Mute] differ at index 1, which holds Mute,
            // so the flag is set and saving stops the scan. The loop runs over the current array's
            // length and indexes the default array with the same index. Any exception, such as a
            // null array or a shorter default array, is caught and only logged, and then the flag
            // stays unset.
            try {
                if (fileManager.appConfigData.isCheckingFunction == false) {
                    for (int i = 0; i < currentProfileData.Length; i++) {
                        if (defaultProfileData[i] != currentProfileData[i]) {
                            if (currentProfileData[i] == (int)KeyCodeListJISOther.MediaVolumeUp
                                || currentProfileData[i] == (int)KeyCodeListJISOther.MediaVolumeDowm
                                || currentProfileData[i] == (int)KeyCodeListJISOther.MediaMute) {
                                fileManager.appConfigData.isCheckingFunction = true;
                                // The change is written through FileManager so the flag survives
                                // restarts and the scan does not run again.
                                fileManager.UpdateIsCheckFn();
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception) {
                logger.Error("Can't update isCheckingFunction.");
            }
        }

        #endregion Events 


        #region ViewModelBase 
        #endregion ViewModelBase 


        #region Get/Set 

        public int SelectedProfileNo {
            get { return selectedProfileNo; }
            set { SetProperty(ref selectedProfileNo, value); }
        }

        public int SelectedFnKeyNo {
            get { return selectedFnKeyNo; }
            set { SetProperty(ref selectedFnKeyNo, value); }
        }

        public string KeyboardLabel {
            get { return keyboardLabel; }
            set { SetProperty(ref keyboardLabel, value); }
        }

        public bool GoToFirmupButtonIsEnabled {
            get { return goToFirmupButtonIsEnabled; }
            set { SetProperty(ref goToFirmupButtonIsEnabled, value); }
        }

        public bool GoToKeymapButtonIsEnabled {
            get { return goToKeymapButtonIsEnabled; }
            set { SetProperty(ref goToKeymapButtonIsEnabled, value); }
        }

        public List<string> ProfileName {
            get { return profileName; }
            set { SetProperty(ref profileName, value); }
        }

        public Visibility PointingStickLineVisibility {
            get { return pointingStickLineVisibility; }
            set { SetProperty(ref pointingStickLineVisibility, value); }
        }

        public ImageSource MouseCursorImage {
            get { return mouseCursorImage; }
            set { SetProperty(ref mouseCursorImage, value); }
        }


        #endregion Get/Set 


        #region Methods

        /// <summary>
        /// Make buttons enable
        /// </summary>
        private void EnableButtons() {
            // Called only at the end of Loaded and from OnNavigatedTo when data is loaded, so the
            // buttons never enable while loading is still in progress.
            GoToFirmupButtonIsEnabled = true;
            GoToKeymapButtonIsEnabled = true;
        }

        /// <summary>
        /// Make buttons disable
        /// </summary>
        private void DisableButtons() {
            GoToFirmupButtonIsEnabled = false;
            GoToKeymapButtonIsEnabled = false;
        }

        /// <summary>
        /// Update visual keyboard and something
        /// </summary>
        private void UpdateKeyboard() {

            // update virtual keyboard
            eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(
                new UpdateVirtualKeyboardEventEntity(keyboardData, keyboardData.Property.SelectedProfile, propertyData, false));

            // update dip sw on virtual keyboard
            eventAggregator.GetEvent<UpdateDipSwitchEvent>().Publish(
                new UpdateDipSwitchEventEntity(keyboardData.DipSwitch, "KeymapDipSwitch"));

            // update pointing stick 
            eventAggregator.GetEvent<UpdatePointingStickTapEvent>().Publish(
                new UpdatePointingStickTapEventEntity(keyboardData.PointingStickTap, "PointingStickTap"));

            // update gesture pad 
            eventAggregator.GetEvent<UpdateGesturePadEvent>().Publish(
                new UpdateGesturePadEventEntity(keyboardData.GesturePad, "GesturePad"));

            // avoid clicked events during display the top page
            eventAggregator.GetEvent<ChangeVirtualKeyboardInteractiveEvent>().Publish(new ChangeVirtualKeyboardInteractiveEventEntity(false));

            // menu item Help
            eventAggregator.GetEvent<Events.EditMenu.ChangeHelpMenuButtonEnabledEvent>().Publish(new Events.EditMenu.ChangeHelpMenuButtonEnabledEventEntity());

            // load label
            KeyboardLabel = keyboardLibrary.GetKeyboardName(keyboardData.TypeNumber);
        }

        #endregion Methods 


        #region CommandDelegate 

        public void ChangeProfileSelectionCommand() {
            // The index is recorded in PropertyData first, and then the matching stored profile is
            // copied into the shared SelectedProfile before the virtual keyboard is told to redraw
            // from it.
            propertyData.ProfileNo = SelectedProfileNo;
            switch (SelectedProfileNo) {
                case 0:
                    keyboardData.Keymap.Profile1.CopyTo(keyboardData.Property.SelectedProfile);
                    eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(keyboardData, keyboardData.Property.SelectedProfile, propertyData, false));
                    break;
                case 1:
                    keyboardData.Keymap.Profile2.CopyTo(keyboardData.Property.SelectedProfile);
                    eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(keyboardData, keyboardData.Property.SelectedProfile, propertyData, false));
                    break;
                case 2:
                    keyboardData.Keymap.Profile3.CopyTo(keyboardData.Property.SelectedProfile);
                    eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(keyboardData, keyboardData.Property.SelectedProfile, propertyData, false));
                    break;
                case 3:
                    keyboardData.Keymap.Profile4.CopyTo(keyboardData.Property.SelectedProfile);
                    eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(keyboardData, keyboardData.Property.SelectedProfile, propertyData, false));
                    break;
            }
        }

        public void ChangeFnkeySelectioCommand() {
            // Index 0 and 1 both go through the Fn event with Normal and WithFn1, while 2 and 3
            // use their own events carrying fnModeForVirtualKey. This class also listens to all
            // three events, so its listeners record SelectedFnKeyNo again when they receive them.
            propertyData.FnkeyNo = SelectedFnKeyNo;
            switch (SelectedFnKeyNo) {
                case 0:
                    eventAggregator.GetEvent<Events.Click.ClickVirtualFnKeyEvent>().Publish(new Events.Click.ClickVirtualFnKeyEventEntity(FnMode.Normal));
                    break;
                case 1:
                    eventAggregator.GetEvent<Events.Click.ClickVirtualFnKeyEvent>().Publish(new Events.Click.ClickVirtualFnKeyEventEntity(FnMode.WithFn1));
                    break;
                case 2:
                    eventAggregator.GetEvent<Events.Click.ClickVirtualFn2KeyEvent>().Publish(new Events.Click.ClickVirtualFn2KeyEventEntity(fnModeForVirtualKey));
                    break;
                case 3:
                    eventAggregator.GetEvent<Events.Click.ClickVirtualFn3KeyEvent>().Publish(new Events.Click.ClickVirtualFn3KeyEventEntity(fnModeForVirtualKey));
                    break;
            }
        }
        public void ShowPointingStickLineCommand() {
            PointingStickLineVisibility = Visibility.Visible;
        }
        public void HidePointingStickLineCommand() {
            PointingStickLineVisibility = Visibility.Hidden;
        }
        #endregion CommandDelegate 


        #region Subscription

        private void Subscribe() {
            if (isSubscribed) return;

            eventAggregator.GetEvent<Events.Click.ClickVirtualFnKeyEvent>().Subscribe(ClickVirtualFnKeyEventListener);
            eventAggregator.GetEvent<Events.Click.ClickVirtualFn2KeyEvent>().Subscribe(ClickVirtualFn2KeyEventListener);
            eventAggregator.GetEvent<Events.Click.ClickVirtualFn3KeyEvent>().Subscribe(ClickVirtualFn3KeyEventListener);
            // Close clicks are handled on the UI thread because they are relayed to
            // CloseMainWindowEvent, which closes a window.
            eventAggregator.GetEvent<ClickCloseButtonEvent>().Subscribe(ClickCloseButtonEventListener, ThreadOption.UIThread);

            isSubscribed = true;
        }

        private void Unsubscribe() {
            if (!isSubscribed) return;

            eventAggregator.GetEvent<Events.Click.ClickVirtualFnKeyEvent>().Unsubscribe(ClickVirtualFnKeyEventListener);
            eventAggregator.GetEvent<Events.Click.ClickVirtualFn2KeyEvent>().Unsubscribe(ClickVirtualFn2KeyEventListener);
            eventAggregator.GetEvent<Events.Click.ClickVirtualFn3KeyEvent>().Unsubscribe(ClickVirtualFn3KeyEventListener);
            eventAggregator.GetEvent<ClickCloseButtonEvent>().Unsubscribe(ClickCloseButtonEventListener);

            isSubscribed = false;
        }

        private void ClickVirtualFnKeyEventListener(Events.Click.ClickVirtualFnKeyEventEntity entity) {
            // Each Fn listener ignores the event payload and stores the combo's current index, so
            // PropertyData follows the combo rather than the clicked key.
            propertyData.FnkeyNo = SelectedFnKeyNo;

        }

        private void ClickVirtualFn2KeyEventListener(Events.Click.ClickVirtualFn2KeyEventEntity entity) {
            propertyData.FnkeyNo = SelectedFnKeyNo;
        }

        private void ClickVirtualFn3KeyEventListener(Events.Click.ClickVirtualFn3KeyEventEntity entity) {
            propertyData.FnkeyNo = SelectedFnKeyNo;
        }

        private void ClickCloseButtonEventListener() {
            eventAggregator.GetEvent<CloseMainWindowEvent>().Publish();
        }

        #endregion Subscription


        #region Navigation

        public bool IsNavigationTarget(NavigationContext navigationContext) {
            // Returning false makes Prism create a new StartPageViewModel on every navigation here
            // instead of reusing an existing one.
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext) {
            logger.Debug("From");
            // Listeners are removed when leaving so a page being discarded no longer reacts to
            // virtual key and close events.
            Unsubscribe();
        }

        public void OnNavigatedTo(NavigationContext navigationContext) {
            logger.Debug("To");
            // Each arrival resets to the first profile and copies Profile1 into SelectedProfile,
            // so the view always starts on Profile1 whatever was chosen before.
            propertyData.ProfileNo = 0;
            keyboardData.Keymap.Profile1.CopyTo(keyboardData.Property.SelectedProfile);

            // On the first visit data is not loaded yet, so the refresh and button enabling are
            // left to Loaded.
            if (keyboardData.IsLoaded()) {
                UpdateKeyboard();
                EnableButtons();
                eventAggregator.GetEvent<Events.EditMenu.ChangeHelpMenuButtonEnabledEvent>().Publish(new Events.EditMenu.ChangeHelpMenuButtonEnabledEventEntity());
            }
            // Re-adds the listeners removed by OnNavigatedFrom; the flag makes this a no-op when
            // the constructor has already subscribed.
            Subscribe();
        }
        #endregion Navigation


        #region Command 

        public DelegateCommand GoToKeymapCommandDelegate { get; private set; }
        public DelegateCommand GoToFirmupCommandDelegate { get; private set; }
        public DelegateCommand ChangeProfileSelectionDelegateCommand { get; private set; }
        public DelegateCommand ChangeFnkeySelectionDelegateCommand { get; private set; }
        public DelegateCommand ShowPointingStickLineDelegateCommand { get; private set; }
        public DelegateCommand HidePointingStickLineDelegateCommand { get; private set; }

        private void SetCommands() {
            GoToKeymapCommandDelegate = new DelegateCommand(GoToKeymapCommand);
            GoToFirmupCommandDelegate = new DelegateCommand(GoToFirmupCommand);
            ChangeProfileSelectionDelegateCommand = new DelegateCommand(ChangeProfileSelectionCommand);
            ChangeFnkeySelectionDelegateCommand = new DelegateCommand(ChangeFnkeySelectioCommand);
            ShowPointingStickLineDelegateCommand = new DelegateCommand(ShowPointingStickLineCommand);
            HidePointingStickLineDelegateCommand = new DelegateCommand(HidePointingStickLineCommand);
        }

        private void GoToKeymapCommand() {
            // Navigating away triggers OnNavigatedFrom, which unsubscribes this page's listeners.
            regionManager.RequestNavigate("MainRegion", "KeymapPage");
        }
        
        private void GoToFirmupCommand() {
            regionManager.RequestNavigate("MainRegion", "FirmupPage");
        }

        #endregion Command
    }
}
