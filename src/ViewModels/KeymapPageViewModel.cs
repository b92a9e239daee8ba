/*
 * Drives the keymap editing page. The user picks a key on the on-screen keyboard and a code on the
 * assignment keyboard, in either order, and RequestKeymap writes the combined value into the
 * working copy of the selected profile. Edits live in working copies (currentProfileKeymapData,
 * currentKeymapData, currentKeyboardData). After each change UpdateAfterKeymapChange compares them
 * with keyboardData, the committed state, and with library defaults to enable the write, rollback
 * and return-to-initial items. Each edit pushes a snapshot onto a history stack, which serves undo
 * and the discard-changes prompts. Other views are kept in step by events published through the
 * event aggregator, and the subscriptions last from OnNavigatedTo to OnNavigatedFrom.
 */
using log4net;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using PelreNor.Events;
using PelreNor.Events.Click;
using PelreNor.Events.EditMenu;
using PelreNor.Events.KeymapPage;
using PelreNor.Events.Update;
using PelreNor.Models;
using PelreNor.Models.Definitions;
using PelreNor.Properties;
using PelreNor.Views;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Unity;

namespace PelreNor.ViewModels
{
    /// <summary>
    /// Prism removes this view from its region when the user navigates away, and IsNavigationTarget
    /// returning false prevents reuse. So each visit gets a fresh instance whose state
    /// OnNavigatedTo builds from keyboardData.
    /// </summary>
    [RegionMemberLifetime(KeepAlive = false)]
    public class KeymapPageViewModel : BindableBase, INavigationAware
    {
        private FileManager fileManager;
        private KeyboardDriver keyboardDriver;
        private IRegionManager regionManager;
        private IUnityContainer container;
        private IMessageWindowGenerator messageWindowGenerator;
        private IIOManager ioManager;
        public ToolUtility toolUtility;
        public KeyboardData keyboardData;
        public ResourceManager resourceManager;
        public KeyboardLibrary keyboardLibrary;
        public PropertyData propertyData;
        public ILogger logger;
        public IEventAggregator eventAggregator;
        private bool isUndoButtonEnabled = false;
        private Visibility pleaseClickAssignKeyGridVisibility = Visibility.Hidden;
        private Visibility pleaseClickVirtualKeyGridVisibility = Visibility.Hidden;
        private bool writeButtonIsEnabled = false;
        /// <summary>
        /// Index 0 to 3, matching Profile1 to Profile4 in every switch below. A value outside that
        /// range falls through those switches and changes nothing.
        /// </summary>
        private int selectedProfileNo = 0;
        private int selectedFnKeyNo = 0;
        private int selectedTemplateNo = 0;
        /// <summary>
        /// The four display names line up with SelectedProfileNo indexes 0 to 3.
        /// </summary>
        private List<string> profileName = new List<string> { "Profile1", "Profile2", "Profile3", "Profile4" };
        private Thickness wrapEnglishShortCutKeyboard6Margin = new Thickness(0, 0, 0, 8);
        private Thickness wrapEnglishShortCutKeyboard7Margin = new Thickness(0, 0, 0, 2);
        private bool shiftIsSelected;
        private bool ctrlIsSelected;
        private bool guiIsSelected;
        private bool altIsSelected;
        private string normalKeyContent = "";
        private bool isRightModifierKey;
        /// <summary>
        /// Modifier bit mask built by RequestKeymap: Ctrl 1, Shift 2, Alt 4, GUI 8, right-hand flag
        /// 16, so it ranges from 0 to 31.
        /// </summary>
        private int totalResult;
        private int selectedAssignFnKeyNo = 0;
        private bool pointingStickTapState = false;
        private Visibility pointingStickLineVisibility = Visibility.Hidden;
        private bool gesturePadSideLeftState = false;
        private bool gesturePadFrontLeftState = false;
        private bool gesturePadFrontRightState = false;
        private bool gesturePadSideRightState = false;
        private SolidColorBrush background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        private ImageSource mouseCursorImage = new BitmapImage(new Uri(ConstDefinition.UrlForMouseCursorBlack));
        /// <summary>
        /// Page state machine. Normal means nothing is pending, ClickedVirtualKey means a target
        /// key waits for a code, and ClickedAssignKey means a code waits for a target key. The
        /// click listeners read it to decide whether a click starts or completes an assignment.
        /// </summary>
        public KeymapPageState currentKeymapPageState;
        /// <summary>
        /// Target layer and key number stored by ChangeToClickedVirtualKeyState and kept until an
        /// assign-key click completes the pair.
        /// </summary>
        private FnMode fnModeForVirtualKey;
        private int keyNumberForVirtualKey;
        /// <summary>
        /// Code stored by ChangeToClickedAssignKeyState and kept until a virtual-key click
        /// completes the pair.
        /// </summary>
        private int usageIdForAssignKey;
        /// <summary>
        /// Layer shown on the assignment keyboard. The assign Fn listeners toggle it through
        /// ToolUtility.ReverseAssignFnMode, and it goes out with every UpdateAssignKeyEvent.
        /// </summary>
        private FnMode currentAssignKeyboardFnMode = FnMode.Normal;
        /// <summary>
        /// Working copy of all four profiles. WriteAllKeymaps and the save-all path consume it, and
        /// RequestKeymap and Undo mirror the selected profile into its matching slot.
        /// </summary>
        private KeymapData currentKeymapData = new KeymapData();
        /// <summary>
        /// Working copy of the selected profile, which the click listeners edit directly.
        /// </summary>
        private ProfileData currentProfileKeymapData = new ProfileData();
        /// <summary>
        /// Library defaults, fetched again on every UpdateAfterKeymapChange and passed to the
        /// driver's ReturnToInitial.
        /// </summary>
        private KeymapData baseKeymapData;
        private ProfileData baseCurrentProfileData;
        /// <summary>
        /// Cleared for exactly one call of ChangeProfileSelectionCommand, after a cancelled switch
        /// has put the selection back.
        /// </summary>
        private bool IsChangeProfile = true;
        /// <summary>
        /// Working pointing stick tap flag and four gesture pad flags. Comparing them with
        /// keyboardData drives the write and rollback items.
        /// </summary>
        private KeyboardData currentKeyboardData = new KeyboardData();
        /// <summary>
        /// Baseline for the check box comparisons of the return-to-initial items. This class only
        /// reads it.
        /// </summary>
        private KeyboardData baseKeyboardData = new KeyboardData();
        /// <summary>
        /// Undo stack of selected-profile and check box snapshots. IsChanged treats a non-empty
        /// stack as unsaved edits.
        /// </summary>
        private Stack<ProfileAndCheckboxState> history = new Stack<ProfileAndCheckboxState>();
        /// <summary>
        /// Last snapshot restored by Undo. PopKeymapFromHistory returns it when the stack is empty,
        /// and it is null until Undo has run once.
        /// </summary>
        private ProfileAndCheckboxState currentProfileAndCheckBoxState;

        /// <summary>
        /// Only stores the injected services and builds the commands. Event subscriptions are made
        /// in OnNavigatedTo and dropped in OnNavigatedFrom, so they exist only while the page is
        /// shown.
        /// </summary>
        public KeymapPageViewModel(ILogger logger, IRegionManager regionManager, KeyboardData keyboardData, IEventAggregator eventAggregator, IUnityContainer container, IMessageWindowGenerator messageWindowGenerator, KeyboardDriver keyboardDriver, ToolUtility toolUtility, ResourceManager resourceManager, FileManager fileManager, KeyboardLibrary keyboardLibrary, IIOManager ioManager, PropertyData propertyData)
        {
            this.logger = logger;
            this.regionManager = regionManager;
            this.container = container;
            this.toolUtility = toolUtility;
            this.keyboardData = keyboardData;
            this.eventAggregator = eventAggregator;
            this.resourceManager = resourceManager;
            this.messageWindowGenerator = messageWindowGenerator;
            this.fileManager = fileManager;
            this.keyboardDriver = keyboardDriver;
            this.keyboardLibrary = keyboardLibrary;
            this.ioManager = ioManager;
            this.propertyData = propertyData;

            SetCommands();
        }

        #region notification properties

        public bool IsUndoButtonEnabled
        {
            get { return isUndoButtonEnabled; }
            set { SetProperty(ref isUndoButtonEnabled, value); }
        }

        public bool WriteButtonIsEnabled
        {
            get { return writeButtonIsEnabled; }
            set { SetProperty(ref writeButtonIsEnabled, value); }
        }

        public Visibility PleaseClickAssignKeyGridVisibility
        {
            get { return pleaseClickAssignKeyGridVisibility; }
            set { SetProperty(ref pleaseClickAssignKeyGridVisibility, value); }
        }

        public Visibility PleaseClickVirtualKeyGridVisibility
        {
            get { return pleaseClickVirtualKeyGridVisibility; }
            set { SetProperty(ref pleaseClickVirtualKeyGridVisibility, value); }
        }

        public List<string> ProfileName
        {
            get { return profileName; }
            set { SetProperty(ref profileName, value); }
        }

        /// <summary>
        /// ChangeProfileSelectionCommand reads this value, and may set it back to
        /// propertyData.ProfileNo when the user cancels a switch.
        /// </summary>
        public int SelectedProfileNo
        {
            get { return selectedProfileNo; }
            set { SetProperty(ref selectedProfileNo, value); }
        }

        public int SelectedFnKeyNo
        {
            get { return selectedFnKeyNo; }
            set { SetProperty(ref selectedFnKeyNo, value); }
        }

        public int SelectedTemplateNo
        {
            get { return selectedTemplateNo; }
            set { SetProperty(ref selectedTemplateNo, value); }
        }

        public Thickness WrapEnglishShortCutKeyboard6Margin
        {
            get { return wrapEnglishShortCutKeyboard6Margin; }
            set { SetProperty(ref wrapEnglishShortCutKeyboard6Margin, value); }
        }

        public Thickness WrapEnglishShortCutKeyboard7Margin
        {
            get { return wrapEnglishShortCutKeyboard7Margin; }
            set { SetProperty(ref wrapEnglishShortCutKeyboard7Margin, value); }
        }

        public bool ShiftIsSelected
        {
            get { return shiftIsSelected; }
            set { SetProperty(ref shiftIsSelected, value); }
        }

        public bool CtrlIsSelected
        {
            get { return ctrlIsSelected; }
            set { SetProperty(ref ctrlIsSelected, value); }
        }

        public bool GUIIsSelected
        {
            get { return guiIsSelected; }
            set { SetProperty(ref guiIsSelected, value); }
        }

        public bool AltIsSelected
        {
            get { return altIsSelected; }
            set { SetProperty(ref altIsSelected, value); }
        }

        /// <summary>
        /// Holds the shortcut tip set when an assign key is clicked with template 3.
        /// ChangeToNormalState and ResetShortCutState clear it.
        /// </summary>
        public string NormalKeyContent
        {
            get { return normalKeyContent; }
            set { SetProperty(ref normalKeyContent, value); }
        }

        public bool IsRightModifierKey
        {
            get { return isRightModifierKey; }
            set { SetProperty(ref isRightModifierKey, value); }
        }

        /// <summary>
        /// RequestKeymap recomputes this modifier mask from the four modifier flags and
        /// IsRightModifierKey on every assignment, and ResetShortCutState zeroes it.
        /// </summary>
        public int TotalResult
        {
            get { return totalResult; }
            set { SetProperty(ref totalResult, value); }
        }

        /// <summary>
        /// Index of the assignment keyboard's Fn tab. Values 0 and 1 both map to the Fn1 toggle in
        /// ChangeAssignFnkeySelectionCommand.
        /// </summary>
        public int SelectedAssignFnKeyNo
        {
            get { return selectedAssignFnKeyNo; }
            set { SetProperty(ref selectedAssignFnKeyNo, value); }
        }

        public bool PointingStickTapState
        {
            get { return pointingStickTapState; }
            set { SetProperty(ref pointingStickTapState, value); }
        }

        public Visibility PointingStickLineVisibility
        {
            get { return pointingStickLineVisibility; }
            set { SetProperty(ref pointingStickLineVisibility, value); }
        }

        public SolidColorBrush Background
        {
            get { return background; }
            set { SetProperty(ref background, value); }
        }

        public bool GesturePadSideLeftState
        {
            get { return gesturePadSideLeftState; }
            set { SetProperty(ref gesturePadSideLeftState, value); }
        }

        public bool GesturePadFrontLeftState
        {
            get { return gesturePadFrontLeftState; }
            set { SetProperty(ref gesturePadFrontLeftState, value); }
        }

        public bool GesturePadFrontRightState
        {
            get { return gesturePadFrontRightState; }
            set { SetProperty(ref gesturePadFrontRightState, value); }
        }

        public bool GesturePadSideRightState
        {
            get { return gesturePadSideRightState; }
            set { SetProperty(ref gesturePadSideRightState, value); }
        }

        public ImageSource MouseCursorImage
        {
            get { return mouseCursorImage; }
            set { SetProperty(ref mouseCursorImage, value); }
        }

        #endregion

        /// <summary>
        /// Cancels any half-made assignment. It clears the tip, hides both prompts, publishes a
        /// fresh ClickAssignKeyEvent and a ResetVirtualKeyEvent, announces the Normal state and
        /// republishes the assignment keyboard. The ClickAssignKeyEvent also reaches this class's
        /// own listener, which returns early when the entity's UsageId is negative.
        /// </summary>
        public void ChangeToNormalState()
        {
            NormalKeyContent = "";
            // The state is set before publishing, so any listener that reacts to these events
            // already sees Normal.
            this.currentKeymapPageState = KeymapPageState.Normal;
            UpdatePleaseClickGrid(currentKeymapPageState);
            eventAggregator.GetEvent<ClickAssignKeyEvent>().Publish(new ClickAssignKeyEventEntity());
            eventAggregator.GetEvent<ResetVirtualKeyEvent>().Publish();
            eventAggregator.GetEvent<NotificateCurrentKeymapPageStateEvent>().Publish(new NotificateCurrentKeymapPageStateEventEntity(KeymapPageState.Normal));
            if (this.currentProfileKeymapData != null)
            {
                eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentProfileKeymapData, currentAssignKeyboardFnMode));
            }
        }

        /// <summary>
        /// Records the target key and layer. A later assign-key click then completes the pair in
        /// ClickAssignKeyEventListener. Calling this again from ClickedVirtualKey replaces the
        /// earlier target.
        /// </summary>
        public void ChangeToClickedVirtualKeyState(int clickedKeyNumber, FnMode clickedFnMode)
        {
            this.currentKeymapPageState = KeymapPageState.ClickedVirtualKey;
            this.keyNumberForVirtualKey = clickedKeyNumber;
            this.fnModeForVirtualKey = clickedFnMode;
            UpdatePleaseClickGrid(currentKeymapPageState);
            eventAggregator.GetEvent<NotificateCurrentKeymapPageStateEvent>().Publish(new NotificateCurrentKeymapPageStateEventEntity(KeymapPageState.ClickedVirtualKey));
            if (this.currentProfileKeymapData != null)
            {
                eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentProfileKeymapData, currentAssignKeyboardFnMode));
            }
        }

        /// <summary>
        /// Records the code to assign. The next virtual-key click then completes the pair in
        /// ClickVirtualKeyListener, and another assign-key click replaces the code.
        /// </summary>
        public void ChangeToClickedAssignKeyState(int clickedUsageId)
        {
            this.currentKeymapPageState = KeymapPageState.ClickedAssignKey;
            usageIdForAssignKey = clickedUsageId;
            UpdatePleaseClickGrid(currentKeymapPageState);
            eventAggregator.GetEvent<NotificateCurrentKeymapPageStateEvent>().Publish(new NotificateCurrentKeymapPageStateEventEntity(KeymapPageState.ClickedAssignKey));
            if (this.currentProfileKeymapData != null)
            {
                eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentProfileKeymapData, currentAssignKeyboardFnMode));
            }
        }

        /// <summary>
        /// The visible prompt names the half still missing. After an assign key the virtual-key
        /// prompt shows, after a virtual key the assign-key prompt shows, and Normal hides both.
        /// </summary>
        private void UpdatePleaseClickGrid(KeymapPageState keymapPageState)
        {
            switch (keymapPageState)
            {
                case KeymapPageState.Normal:
                    PleaseClickVirtualKeyGridVisibility = Visibility.Hidden;
                    PleaseClickAssignKeyGridVisibility = Visibility.Hidden;
                    break;
                case KeymapPageState.ClickedAssignKey:
                    PleaseClickVirtualKeyGridVisibility = Visibility.Visible;
                    PleaseClickAssignKeyGridVisibility = Visibility.Hidden;
                    break;
                case KeymapPageState.ClickedVirtualKey:
                    PleaseClickVirtualKeyGridVisibility = Visibility.Hidden;
                    PleaseClickAssignKeyGridVisibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Enables writing when the working profile differs from keyboardData's copy of the
        /// selected profile, or when any check box state differs. The other profiles held in
        /// currentKeymapData are not part of this test.
        /// </summary>
        private void UpdateWriteButton()
        {
            if (ToolUtility.IsSameKeymap(keyboardData.Property.SelectedProfile, currentProfileKeymapData) && ToolUtility.IsSameCheckBoxState(keyboardData, currentKeyboardData))
            {
                WriteButtonIsEnabled = false;
            }
            else
            {
                WriteButtonIsEnabled = true;
            }
        }

        /// <summary>
        /// Discards all working edits. It reloads the committed profile for SelectedProfileNo into
        /// SelectedProfile, copies it and the full committed keymap into the working copies, and
        /// restores the check box states. It then clears history and shortcut state before
        /// republishing. It runs on page entry, after a profile switch and after a successful
        /// write.
        /// </summary>
        private void ResetKeymapPage()
        {
            int profileNo = SelectedProfileNo;
            switch (profileNo)
            {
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
            keyboardData.Property.SelectedProfile.CopyTo(currentProfileKeymapData);
            keyboardData.Keymap.CopyTo(currentKeymapData);
            currentKeyboardData.PointingStickTap = keyboardData.PointingStickTap;
            // Copies element by element instead of sharing the array reference between the two
            // KeyboardData objects.
            for (int i = 0; i < 4; i++)
            {
                currentKeyboardData.GesturePad[i] = keyboardData.GesturePad[i];
            }
            PointingStickTapState = currentKeyboardData.PointingStickTap;
            GesturePadSideLeftState = currentKeyboardData.GesturePad[0];
            GesturePadFrontLeftState = currentKeyboardData.GesturePad[1];
            GesturePadFrontRightState = currentKeyboardData.GesturePad[2];
            GesturePadSideRightState = currentKeyboardData.GesturePad[3];
            // History is cleared so that IsChanged reads false now that the working copies match
            // keyboardData again.
            ClearHistory();
            ResetShortCutState();
            eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(keyboardData, currentProfileKeymapData, propertyData, false));
            eventAggregator.GetEvent<ChangeVirtualKeyboardInteractiveEvent>().Publish(new ChangeVirtualKeyboardInteractiveEventEntity(true));
            // A pending selection is dropped before the menu flags and write button are recomputed
            // against the refreshed copies.
            ChangeToNormalState();
            UpdateAfterKeymapChange();
        }

        /// <summary>
        /// Recomputes the edit-menu flags after any change, then republishes both keyboards and the
        /// write button. The entity starts with every flag at its default and the tests below only
        /// switch flags on. Rollback is offered when the selected working profile or the check
        /// boxes differ from keyboardData.
        /// </summary>
        private void UpdateAfterKeymapChange()
        {
            ChangeHelpMenuButtonEnabledEventEntity changeHelpMenuButtonEnabledEventEntity = new ChangeHelpMenuButtonEnabledEventEntity();

            if (!ToolUtility.IsSameKeymap(this.currentProfileKeymapData, keyboardData.Property.SelectedProfile) || !ToolUtility.IsSameCheckBoxState(keyboardData, currentKeyboardData))
            {
                changeHelpMenuButtonEnabledEventEntity.IsRollbackButtonEnabled = true;
            }
            // Rollback of all profiles is offered when any profile differs from the device copy.
            if (!ToolUtility.IsSameKeymap(currentKeymapData.Profile1, keyboardData.Keymap.Profile1) || !ToolUtility.IsSameKeymap(currentKeymapData.Profile2, keyboardData.Keymap.Profile2) || !ToolUtility.IsSameKeymap(currentKeymapData.Profile3, keyboardData.Keymap.Profile3) || !ToolUtility.IsSameKeymap(currentKeymapData.Profile4, keyboardData.Keymap.Profile4) || !ToolUtility.IsSameCheckBoxState(keyboardData, currentKeyboardData))
            {
                changeHelpMenuButtonEnabledEventEntity.IsRollbackAllButtonEnabled = true;
            }

            // Defaults depend on the type number, DIP switch and firmware version held in
            // keyboardData, so they are fetched again each time rather than cached.
            this.baseKeymapData = keyboardLibrary.GetDefaultKeymapData(keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion, false);
           
            // Picks the default profile that matches the selection. An out-of-range index leaves
            // the previous baseCurrentProfileData in place.
            switch (SelectedProfileNo)
            {
                case 0:
                    this.baseCurrentProfileData = baseKeymapData.Profile1;
                    break;
                case 1:
                    this.baseCurrentProfileData = baseKeymapData.Profile2;
                    break;
                case 2:
                    this.baseCurrentProfileData = baseKeymapData.Profile3;
                    break;
                case 3:
                    this.baseCurrentProfileData = baseKeymapData.Profile4;
                    break;
            }

            // The current-profile return item is enabled when the working profile differs from its
            // default, or the check boxes differ from baseKeyboardData.
            if (!ToolUtility.IsSameKeymap(this.currentProfileKeymapData, baseCurrentProfileData) || !ToolUtility.IsSameCheckBoxState(this.currentKeyboardData, this.baseKeyboardData))
            {
                changeHelpMenuButtonEnabledEventEntity.IsReturnToInitialTitleButtonEnabled = true;
                changeHelpMenuButtonEnabledEventEntity.IsReturnToInitialLabelButtonEnabled = true;
            }
            // The return-all item also weighs the other three profiles as held in
            // keyboardData.Keymap, not in the working copy. For example, with index 1 selected and
            // only the committed Profile4 differing from its default, the test above stays false
            // but this one enables the title and return-all items.
            if (!ToolUtility.IsSameKeymap(this.currentProfileKeymapData, this.baseCurrentProfileData) || this.CompareAllProfile(keyboardData.Keymap, this.baseKeymapData) || !ToolUtility.IsSameCheckBoxState(this.currentKeyboardData, this.baseKeyboardData))
            {
                changeHelpMenuButtonEnabledEventEntity.IsReturnToInitialTitleButtonEnabled = true;
                changeHelpMenuButtonEnabledEventEntity.IsReturnAllToInitialLabelButtonEnabled = true;
            }
            eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Publish(changeHelpMenuButtonEnabledEventEntity);
            eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(keyboardData, currentProfileKeymapData, propertyData, false));
            eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentProfileKeymapData, currentAssignKeyboardFnMode));
            UpdateWriteButton();
        }

        /// <summary>
        /// Returns true when any profile other than the one at SelectedProfileNo differs between
        /// the first argument and this.baseKeymapData. For index 2, for example, it checks
        /// Profile1, Profile2 and Profile4. An index outside 0 to 3 returns false.
        /// </summary>
        public bool CompareAllProfile(KeymapData KeyboardkeymapData, KeymapData basekeymapData)
        {
            switch (SelectedProfileNo)
            {
                case 0:
                    if (!ToolUtility.IsSameKeymap(KeyboardkeymapData.Profile2, this.baseKeymapData.Profile2) || !ToolUtility.IsSameKeymap(KeyboardkeymapData.Profile3, this.baseKeymapData.Profile3) || !ToolUtility.IsSameKeymap(KeyboardkeymapData.Profile4, this.baseKeymapData.Profile4))
                    {
                        return true;
                    }
                    break;

                case 1:
                    if (!ToolUtility.IsSameKeymap(KeyboardkeymapData.Profile1, this.baseKeymapData.Profile1) || !ToolUtility.IsSameKeymap(KeyboardkeymapData.Profile3, this.baseKeymapData.Profile3) || !ToolUtility.IsSameKeymap(KeyboardkeymapData.Profile4, this.baseKeymapData.Profile4))
                    {
                        return true;
                    }
                    break;

                case 2:
                    if (!ToolUtility.IsSameKeymap(KeyboardkeymapData.Profile1, this.baseKeymapData.Profile1) || !ToolUtility.IsSameKeymap(KeyboardkeymapData.Profile2, this.baseKeymapData.Profile2) || !ToolUtility.IsSameKeymap(KeyboardkeymapData.Profile4, this.baseKeymapData.Profile4))
                    {
                        return true;
                    }
                    break;

                case 3:
                    if (!ToolUtility.IsSameKeymap(KeyboardkeymapData.Profile1, this.baseKeymapData.Profile1) || !ToolUtility.IsSameKeymap(KeyboardkeymapData.Profile2, this.baseKeymapData.Profile2) || !ToolUtility.IsSameKeymap(KeyboardkeymapData.Profile3, this.baseKeymapData.Profile3))
                    {
                        return true;
                    }
                    break;
            }
            return false;

        }

        /// <summary>
        /// Drops a pending assign-key selection but keeps a pending virtual-key selection. The
        /// template and assign Fn handlers call it when the assignment keyboard's contents change
        /// under the user.
        /// </summary>
        public void ChangeToNormalStateIfClickedAssignKeyState()
        {
            if (currentKeymapPageState == KeymapPageState.ClickedAssignKey)
            {
                ChangeToNormalState();
            }
        }

        /// <summary>
        /// Commits a profile switch. It first records the index in propertyData.ProfileNo, which
        /// the key-level RequestKeymap uses to choose its write-back slot. It then loads the
        /// committed profile and redraws, and ResetKeymapPage rebuilds every working copy, dropping
        /// unsaved edits of all four profiles.
        /// </summary>
        public void ChangeProfileSelectionDetail()
        {
            propertyData.ProfileNo = SelectedProfileNo;
            switch (SelectedProfileNo)
            {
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
            ResetKeymapPage();
        }

        /// <summary>
        /// Switching profiles discards edits, so when history exists message 1003 asks first.
        /// RightOrClose cancels: it restores SelectedProfileNo and clears IsChangeProfile, so the
        /// next call skips the switch and only re-arms the flag. Any other answer clears history
        /// and switches.
        /// </summary>
        public void ChangeProfileSelectionCommand()
        {
            if (IsChangeProfile)
            {
                if (IsChanged)
                {
                    if (messageWindowGenerator.ShowMessage1003() == MessageWindowResult.RightOrClose)
                    {
                        IsChangeProfile = false;
                        SelectedProfileNo = propertyData.ProfileNo;
                        return;
                    }
                    history.Clear();
                    ChangeProfileSelectionDetail();
                }
                else
                {
                    ChangeProfileSelectionDetail();
                }
            }
            IsChangeProfile = true;
        }

        /// <summary>
        /// This class's own ClickFnTabEventListener handles the event and maps SelectedFnKeyNo to a
        /// virtual-keyboard layer event.
        /// </summary>
        public void ChangeFnkeySelectioCommand()
        {
            eventAggregator.GetEvent<ClickFnTabEvent>().Publish();
        }

        /// <summary>
        /// Indexes 0 and 1 both publish the Fn1 toggle, 2 and 3 publish the Fn2 and Fn3 toggles,
        /// and any other index publishes nothing.
        /// </summary>
        public void ChangeAssignFnkeySelectionCommand()
        {
            switch (SelectedAssignFnKeyNo)
            {
                case 0:
                    eventAggregator.GetEvent<ClickAssignFnKeyEvent>().Publish();
                    break;
                case 1:
                    eventAggregator.GetEvent<ClickAssignFnKeyEvent>().Publish();
                    break;
                case 2:
                    eventAggregator.GetEvent<ClickAssignFn2KeyEvent>().Publish();
                    break;
                case 3:
                    eventAggregator.GetEvent<ClickAssignFn3KeyEvent>().Publish();
                    break;
            }
        }

        /// <summary>
        /// Called after each completed assignment, so modifiers chosen for one key do not carry
        /// over to the next. propertyData.TotalResult is zeroed together with the local copy.
        /// </summary>
        public void ResetShortCutState()
        {
            CtrlIsSelected = false;
            ShiftIsSelected = false;
            AltIsSelected = false;
            GUIIsSelected = false;
            TotalResult = 0;
            propertyData.TotalResult = 0;
            IsRightModifierKey = false;
            NormalKeyContent = "";
        }

        /// <summary>
        /// Acts only when the keyboard type's layout is English. It then drops a pending assign-key
        /// selection and the modifier state picked for the previous template.
        /// </summary>
        public void ChangeEnglishTemplateSelectionCommand()
        {
            if (keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber) == KeyboardLayoutType.English)
            {
                ChangeToNormalStateIfClickedAssignKeyState();
                ResetShortCutState();
            }
        }

        /// <summary>
        /// The Japanese counterpart of the handler above, gated on the Japanese layout.
        /// </summary>
        public void ChangeJapaneseTemplateSelectionCommand()
        {
            if (keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber) == KeyboardLayoutType.Japanese)
            {
                ChangeToNormalStateIfClickedAssignKeyState();
                ResetShortCutState();
            }
        }

        /// <summary>
        /// The snapshot is pushed before the working value is taken from the bound
        /// PointingStickTapState. So currentKeyboardData still holds the previous value that Undo
        /// restores.
        /// </summary>
        public void UpdatePointingStickTapCommand()
        {
            PushCurrentKeymapToHistory();
            currentKeyboardData.PointingStickTap = PointingStickTapState;
            UpdateAfterKeymapChange();
        }

        /// <summary>
        /// Same order as the tap command. Indexes 0 to 3 of GesturePad correspond to side-left,
        /// front-left, front-right and side-right in every copy made in this class.
        /// </summary>
        public void UpdateGesturePadCommand()
        {
            PushCurrentKeymapToHistory();
            currentKeyboardData.GesturePad[0] = GesturePadSideLeftState;
            currentKeyboardData.GesturePad[1] = GesturePadFrontLeftState;
            currentKeyboardData.GesturePad[2] = GesturePadFrontRightState;
            currentKeyboardData.GesturePad[3] = GesturePadSideRightState;
            UpdateAfterKeymapChange();
        }

        public void ShowPointingStickLineCommand()
        {
            PointingStickLineVisibility = Visibility.Visible;
        }

        public void HidePointingStickLineCommand()
        {
            PointingStickLineVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// Saves the selected profile. An empty path from the dialog returns false. The full path
        /// is rejected when too long (9018) or directly on the system drive (9017). A write failure
        /// maps to 9007, or to 9008 for a full disk. It returns true only after
        /// WriteCurrentProfileData returns, and other exception types propagate to the caller.
        /// </summary>
        private bool SaveCurrentProfileToConfigFile(ProfileData currentProfileData)
        {
            string filepath = messageWindowGenerator.ShowSaveFileDialog(Resources.KeymapPage_FileDialog_Filter, ToolUtility.GetDefaultConfigFilename(true));
            if ("" == filepath)
            {
                return false;
            }

            // The path is made absolute first, so the length and system-drive checks see the path
            // actually written.
            filepath = Path.GetFullPath(filepath);
            if (!filepath.IsValidLength(ConstDefinition.MaxLength_FilePath))
            {
                logger.Error(string.Format("Filesize is too long. The length is {0}", filepath.LengthInTextElements()));
                messageWindowGenerator.ShowMessage9018();
                return false;
            }

            if (ToolUtility.IsPathDirectlyOnSystemDrive(filepath))
            {
                logger.Error("Filepath is directly on the system drive. filepath is "+filepath);
                messageWindowGenerator.ShowMessage9017();
                return false;
            }

            try
            {
                fileManager.WriteCurrentProfileData(currentProfileData, filepath);
            }
            catch (CannotWriteException e)
            {
                logger.Error(string.Format("Filepath : {0} , Length : {1}", filepath, filepath.LengthInTextElements()));
                logger.ErrorByException(e);
                messageWindowGenerator.ShowMessage9007();
                return false;
            }
            catch (CannotWriteByDiskFullException e)
            {
                logger.Error(string.Format("Filepath : {0} , Length : {1}", filepath, filepath.LengthInTextElements()));
                logger.ErrorByException(e);
                messageWindowGenerator.ShowMessage9008();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same checks and error messages as the single-profile save, but it writes a whole
        /// KeymapData and takes its default file name from GetDefaultConfigFilename(false).
        /// </summary>
        private bool SaveToConfigFile(KeymapData keymapData)
        {
            string filepath = messageWindowGenerator.ShowSaveFileDialog(Resources.KeymapPage_FileDialog_Filter, ToolUtility.GetDefaultConfigFilename(false));
            if ("" == filepath)
            {
                return false;
            }

            filepath = Path.GetFullPath(filepath);
            if (!filepath.IsValidLength(ConstDefinition.MaxLength_FilePath))
            {
                logger.Error(string.Format("Filesize is too long. The length is {0}", filepath.LengthInTextElements()));
                messageWindowGenerator.ShowMessage9018();
                return false;
            }

            if (ToolUtility.IsPathDirectlyOnSystemDrive(filepath))
            {
                logger.Error("Filepath is directly on the system drive. filepath is "+filepath);
                messageWindowGenerator.ShowMessage9017();
                return false;
            }

            try
            {
                fileManager.WriteKeymap(keymapData, filepath);
            }
            catch (CannotWriteException e)
            {
                logger.Error(string.Format("Filepath : {0} , Length : {1}", filepath, filepath.LengthInTextElements()));
                logger.ErrorByException(e);
                messageWindowGenerator.ShowMessage9007();
                return false;
            }
            catch (CannotWriteByDiskFullException e)
            {
                logger.Error(string.Format("Filepath : {0} , Length : {1}", filepath, filepath.LengthInTextElements()));
                logger.ErrorByException(e);
                messageWindowGenerator.ShowMessage9008();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads a file for the given profile index. The file's SaveType then decides, inside
        /// RequestKeymap, whether only the selected profile or the whole working keymap is
        /// replaced. Unlike the save paths, there is no system-drive check here.
        /// </summary>
        private bool LoadConfigFile(int selectedProfileNo)
        {
            string filepath = messageWindowGenerator.ShowOpenFileDialog(Resources.KeymapPage_FileDialog_Filter);
            ConfigData loadedConfig;

            if ("" == filepath)
            {
                return false;
            }

            try
            {
                filepath = Path.GetFullPath(filepath);
            }
            catch (IOException e)
            {
                // Rethrown with a message while the original exception is kept as the inner
                // exception. Other exception types from GetFullPath pass through unchanged.
                throw new IOException("Can't get fullpath of file", e);
            }

            if (!filepath.IsValidLength(ConstDefinition.MaxLength_FilePath))
            {
                logger.Error(string.Format("Filesize is too long. The length is {0}", filepath.LengthInTextElements()));
                messageWindowGenerator.ShowMessage9018();
                return false;
            }

            try
            {
                loadedConfig = fileManager.LoadKeymap(filepath, selectedProfileNo);
            }
            catch (MismatchKeyboardException e)
            {
                // A layout mismatch shows 9005 with the file's layout type. Any other mismatch
                // opens CompareWindow modally with keyboardData and the DIP switch carried by the
                // exception.
                if (e.IsMismatchKeyboardLayout)
                {
                    messageWindowGenerator.ShowMessage9005(e.keyboardLayoutType);
                }
                else
                {
                    CompareWindow compareWindow = container.Resolve<CompareWindow>();
                    compareWindow.SetDatas(keyboardData, e.dipSwitch);
                    compareWindow.ShowDialog();
                }
                logger.Error(string.Format("Filepath : {0} , Length : {1}", filepath, filepath.LengthInTextElements()));
                return false;
            }
            catch (NewerVersionException)
            {
                logger.Error(string.Format("Filepath : {0} , Length : {1}", filepath, filepath.LengthInTextElements()));
                messageWindowGenerator.ShowMessage9006();
                return false;
            }
            catch (Exception e)
            {
                logger.Error(string.Format("Filepath : {0} , Length : {1}", filepath, filepath.LengthInTextElements()));
                logger.ErrorByException(e);
                messageWindowGenerator.ShowMessage9004();
                return false;
            }

            // Going through RequestKeymap pushes a snapshot, so a load can be undone for the
            // selected profile and check boxes.
            RequestKeymap(loadedConfig.Keymap, loadedConfig.PointingStickButton, loadedConfig.GesturePad, loadedConfig.SaveType);

            return true;
        }

        /// <summary>
        /// True whenever at least one snapshot is on the stack, even when undoing would bring the
        /// data back to the committed values.
        /// </summary>
        private bool IsChanged
        {
            get { return 0 < history.Count; }
        }

        /// <summary>
        /// The snapshot is built from the working profile and the current check box values. Undo
        /// later makes the snapshot's Profile the working profile.
        /// </summary>
        private void PushCurrentKeymapToHistory()
        {
            history.Push(new ProfileAndCheckboxState(currentProfileKeymapData, currentKeyboardData.PointingStickTap, currentKeyboardData.GesturePad));
            if (0 < history.Count)
            {
                IsUndoButtonEnabled = true;
            }
        }

        /// <summary>
        /// With an empty stack this hands back the last restored snapshot instead of throwing. The
        /// undo button is disabled once the last entry is taken.
        /// </summary>
        private ProfileAndCheckboxState PopKeymapFromHistory()
        {
            if (history.Count == 0)
            {
                return (currentProfileAndCheckBoxState);
            }

            ProfileAndCheckboxState result = history.Pop();
            if (history.Count == 0)
            {
                IsUndoButtonEnabled = false;
            }
            return result;
        }

        private void ClearHistory()
        {
            history.Clear();
            IsUndoButtonEnabled = false;
        }

        /// <summary>
        /// Completes one assignment. It builds the modifier mask, validates the template and the
        /// touch-pad rule, pushes a snapshot, and writes the packed value into the chosen layer. A
        /// rejected branch pops the snapshot again, and since nothing was written yet that only
        /// discards it and updates the undo button. On success the working profile is mirrored into
        /// currentKeymapData and the page is recomputed.
        /// </summary>
        public void RequestKeymap(int keyNumber, FnMode fnMode, int usageId)
        {
            // Example: Ctrl and Alt with the right-hand flag gives 1 + 4 + 16 = 21, and Shift
            // alone gives 2.
            TotalResult = Convert.ToInt32(CtrlIsSelected) + Convert.ToInt32(ShiftIsSelected) * 2 + Convert.ToInt32(AltIsSelected) * 4 + Convert.ToInt32(GUIIsSelected) * 8 + Convert.ToInt32(IsRightModifierKey) * 16;
            propertyData.TotalResult = this.TotalResult;
            // Template 3 needs at least one modifier. With none, message 9022 is shown and the
            // method returns before any snapshot is pushed.
            if (SelectedTemplateNo == 3 && TotalResult == 0)
            {
                messageWindowGenerator.ShowMessage9022();
                UpdateAfterKeymapChange();
                return;
            }
            // Codes listed in TouchPadForbiddenUsageId may not go on key numbers above 85. The
            // check also runs before the push, so there is nothing to undo.
            if (ConstDefinition.TouchPadForbiddenUsageId.Contains(usageId) && keyNumber > 85)
            {
                messageWindowGenerator.ShowMessage1015();
                UpdateAfterKeymapChange();
                return;
            }
            PushCurrentKeymapToHistory();
            switch (fnMode)
            {
                case FnMode.Normal:
                    // The mask goes in the high part and the code in the low byte. With mask 3
                    // (Ctrl and Shift) and code 4, the stored value is 3 * 256 + 4 = 772. Codes of
                    // 256 or more cannot carry modifiers and fall into the 9021 branch.
                    if (TotalResult != 0 && usageId < 256)
                    {
                        currentProfileKeymapData.Normal[keyNumber] = TotalResult * 256 + usageId;
                    }
                    else if (TotalResult == 0)
                    {
                        // In the Normal layer, storing 20737, 20738 or 20739 first zeroes the same
                        // key's WithFn1, WithFn2 or WithFn3 slot respectively. The code itself is
                        // then stored without modifiers.
                        if (usageId == 20737) { currentProfileKeymapData.WithFn1[keyNumber] = 0; }
                        else if (usageId == 20738) { currentProfileKeymapData.WithFn2[keyNumber] = 0; }
                        else if (usageId == 20739) { currentProfileKeymapData.WithFn3[keyNumber] = 0; }
                        currentProfileKeymapData.Normal[keyNumber] = usageId;
                    }
                    else
                    {
                        messageWindowGenerator.ShowMessage9021();
                        PopKeymapFromHistory();
                        UpdateAfterKeymapChange();
                        return;
                    }
                    break;
                case FnMode.WithFn1:
                    // In a Fn layer these three codes show message 1012 first. The edit continues
                    // only when appConfigData.isCheckingFunction is true, read after the dialog
                    // closes. Otherwise the snapshot is discarded.
                    if (usageId == 20737 || usageId == 20738 || usageId == 20739)
                    {
                        MessageWindowResult msgResult = messageWindowGenerator.ShowMessage1012();
                        if (!fileManager.appConfigData.isCheckingFunction)
                        {
                            PopKeymapFromHistory();
                            UpdateAfterKeymapChange();
                            return;
                        }
                    }
                    if (TotalResult != 0 && usageId < 256)
                    {
                        currentProfileKeymapData.WithFn1[keyNumber] = TotalResult * 256 + usageId;
                    }
                    else if (TotalResult == 0)
                    {
                        currentProfileKeymapData.WithFn1[keyNumber] = usageId;
                    }
                    else
                    {
                        messageWindowGenerator.ShowMessage9021();
                        PopKeymapFromHistory();
                        UpdateAfterKeymapChange();
                        return;
                    }
                    break;
                case FnMode.WithFn2:
                    // Same gate on the three codes as in the WithFn1 branch, applied to the
                    // WithFn2 layer.
                    if (usageId == 20737 || usageId == 20738 || usageId == 20739)
                    {
                        MessageWindowResult msgResult = messageWindowGenerator.ShowMessage1012();
                        if (!fileManager.appConfigData.isCheckingFunction)
                        {
                            PopKeymapFromHistory();
                            UpdateAfterKeymapChange();
                            return;
                        }
                    }
                    if (TotalResult != 0 && usageId < 256)
                    {
                        currentProfileKeymapData.WithFn2[keyNumber] = TotalResult * 256 + usageId;
                    }
                    else if (TotalResult == 0)
                    {
                        currentProfileKeymapData.WithFn2[keyNumber] = usageId;
                    }
                    else
                    {
                        messageWindowGenerator.ShowMessage9021();
                        PopKeymapFromHistory();
                        UpdateAfterKeymapChange();
                        return;
                    }
                    break;
                case FnMode.WithFn3:
                    // Same gate on the three codes as in the WithFn1 branch, applied to the
                    // WithFn3 layer.
                    if (usageId == 20737 || usageId == 20738 || usageId == 20739)
                    {
                        MessageWindowResult msgResult = messageWindowGenerator.ShowMessage1012();
                        if (!fileManager.appConfigData.isCheckingFunction)
                        {
                            PopKeymapFromHistory();
                            UpdateAfterKeymapChange();
                            return;
                        }
                    }
                    if (TotalResult != 0 && usageId < 256)
                    {
                        currentProfileKeymapData.WithFn3[keyNumber] = TotalResult * 256 + usageId;
                    }
                    else if (TotalResult == 0)
                    {
                        currentProfileKeymapData.WithFn3[keyNumber] = usageId;
                    }
                    else
                    {
                        messageWindowGenerator.ShowMessage9021();
                        PopKeymapFromHistory();
                        UpdateAfterKeymapChange();
                        return;
                    }
                    break;
            }

            logger.Debug(string.Format("{0} -> {1}", keyNumber, usageId));
            // After a plain Normal assignment with no modifiers, the library may supply a
            // companion WithFn1 value for this code and key. A non-negative value that differs
            // from the current WithFn1 entry is written there, and message 1007 tells the user.
            if (FnMode.Normal == fnMode)
            {
                int withFnKeyInitialValue = keyboardLibrary.GetWithFnKeyForSpecialKey(usageId, keyNumber, keyboardData.TypeNumber, keyboardData.DipSwitch);
                if (0 <= withFnKeyInitialValue && currentProfileKeymapData.WithFn1[keyNumber] != withFnKeyInitialValue && TotalResult == 0)
                {
                    currentProfileKeymapData.WithFn1[keyNumber] = withFnKeyInitialValue;
                    messageWindowGenerator.ShowMessage1007();
                }
            }
            // Mirrors the edit into the currentKeymapData slot chosen by propertyData.ProfileNo,
            // which is set to 0 on entry and to the selection on every switch. This keeps writing
            // and save-all in step with the edit.
            switch (propertyData.ProfileNo)
            {
                case 0:
                    currentProfileKeymapData.CopyTo(currentKeymapData.Profile1);
                    break;
                case 1:
                    currentProfileKeymapData.CopyTo(currentKeymapData.Profile2);
                    break;
                case 2:
                    currentProfileKeymapData.CopyTo(currentKeymapData.Profile3);
                    break;
                case 3:
                    currentProfileKeymapData.CopyTo(currentKeymapData.Profile4);
                    break;
            }
            UpdateAfterKeymapChange();
        }

        /// <summary>
        /// Runs after the driver has reset the keyboard. It replaces both the committed and the
        /// working keymaps with the given data and reloads the selected profile into both profile
        /// copies. It then resets the check boxes in keyboardData, in the bound properties and in
        /// currentKeyboardData from baseKeyboardData. The help flags are first published all false,
        /// and UpdateAfterKeymapChange at the end publishes the recomputed set.
        /// </summary>
        public void ReturnToInitial(KeymapData keymapData)
        {
            ChangeHelpMenuButtonEnabledEventEntity changeHelpMenuButtonEnabledEventEntity = new ChangeHelpMenuButtonEnabledEventEntity();
            changeHelpMenuButtonEnabledEventEntity.IsRollbackButtonEnabled = false;
            changeHelpMenuButtonEnabledEventEntity.IsReturnToInitialLabelButtonEnabled = false;
            changeHelpMenuButtonEnabledEventEntity.IsReturnAllToInitialLabelButtonEnabled = false;
            changeHelpMenuButtonEnabledEventEntity.IsReturnToInitialTitleButtonEnabled = false;
            eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Publish(changeHelpMenuButtonEnabledEventEntity);

            keymapData.CopyTo(keyboardData.Keymap);
            keymapData.CopyTo(currentKeymapData);
            int profileNo = SelectedProfileNo;
            switch (profileNo)
            {
                case 0:
                    keyboardData.Keymap.Profile1.CopyTo(currentProfileKeymapData);
                    keyboardData.Keymap.Profile1.CopyTo(keyboardData.Property.SelectedProfile);
                    break;
                case 1:
                    keyboardData.Keymap.Profile2.CopyTo(currentProfileKeymapData);
                    keyboardData.Keymap.Profile2.CopyTo(keyboardData.Property.SelectedProfile);
                    break;
                case 2:
                    keyboardData.Keymap.Profile3.CopyTo(currentProfileKeymapData);
                    keyboardData.Keymap.Profile3.CopyTo(keyboardData.Property.SelectedProfile);
                    break;
                case 3:
                    keyboardData.Keymap.Profile4.CopyTo(currentProfileKeymapData);
                    keyboardData.Keymap.Profile4.CopyTo(keyboardData.Property.SelectedProfile);
                    break;
            }
            keyboardData.PointingStickTap = baseKeyboardData.PointingStickTap;
            for (int i = 0; i < 4; i++)
            {
                keyboardData.GesturePad[i] = baseKeyboardData.GesturePad[i];
            }
            PointingStickTapState = baseKeyboardData.PointingStickTap;
            currentKeyboardData.PointingStickTap = PointingStickTapState;
            GesturePadSideLeftState = baseKeyboardData.GesturePad[0];
            GesturePadFrontLeftState = baseKeyboardData.GesturePad[1];
            GesturePadFrontRightState = baseKeyboardData.GesturePad[2];
            GesturePadSideRightState = baseKeyboardData.GesturePad[3];
            for (int i = 0; i < 4; i++)
            {
                currentKeyboardData.GesturePad[i] = baseKeyboardData.GesturePad[i];
            }
            eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(keyboardData, currentProfileKeymapData, propertyData, false));
            eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentProfileKeymapData, currentAssignKeyboardFnMode));
            UpdateAfterKeymapChange();

        }

        /// <summary>
        /// Replaces working state with a whole keymap and check box set as one undoable step,
        /// though only the selected profile and the check boxes are recorded in the snapshot. For a
        /// single save type only the selected slot changes in both working copies, and the other
        /// slots keep their edits. For any other save type the whole currentKeymapData is replaced.
        /// GesturePad must hold at least four entries.
        /// </summary>
        public void RequestKeymap(KeymapData keymapData, bool PointingStick, bool[] GesturePad, string saveType)
        {
            PushCurrentKeymapToHistory();
            if (saveType == ConstDefinition.ConfigFileSaveType_Single)
            {
                switch (SelectedProfileNo)
                {
                    case 0:
                        keymapData.Profile1.CopyTo(currentProfileKeymapData);
                        keymapData.Profile1.CopyTo(currentKeymapData.Profile1);
                        break;
                    case 1:
                        keymapData.Profile2.CopyTo(currentProfileKeymapData);
                        keymapData.Profile2.CopyTo(currentKeymapData.Profile2);
                        break;
                    case 2:
                        keymapData.Profile3.CopyTo(currentProfileKeymapData);
                        keymapData.Profile3.CopyTo(currentKeymapData.Profile3);
                        break;
                    case 3:
                        keymapData.Profile4.CopyTo(currentProfileKeymapData);
                        keymapData.Profile4.CopyTo(currentKeymapData.Profile4);
                        break;
                }
            }
            else
            {
                switch (SelectedProfileNo)
                {
                    case 0:
                        keymapData.Profile1.CopyTo(currentProfileKeymapData);
                        break;
                    case 1:
                        keymapData.Profile2.CopyTo(currentProfileKeymapData);
                        break;
                    case 2:
                        keymapData.Profile3.CopyTo(currentProfileKeymapData);
                        break;
                    case 3:
                        keymapData.Profile4.CopyTo(currentProfileKeymapData);
                        break;
                }
                keymapData.CopyTo(currentKeymapData);
            }
            PointingStickTapState = PointingStick;
            currentKeyboardData.PointingStickTap = PointingStickTapState;
            GesturePadSideLeftState = GesturePad[0];
            GesturePadFrontLeftState = GesturePad[1];
            GesturePadFrontRightState = GesturePad[2];
            GesturePadSideRightState = GesturePad[3];
            for (int i = 0; i < 4; i++)
            {
                currentKeyboardData.GesturePad[i] = GesturePad[i];
            }
            UpdateAfterKeymapChange();
        }

        /// <summary>
        /// Restores the newest snapshot: working profile, bound check box properties and
        /// currentKeyboardData. It then mirrors the profile into the currentKeymapData slot for
        /// SelectedProfileNo. Slots for the other profiles are left as they are, because a snapshot
        /// holds only one profile.
        /// </summary>
        private void Undo()
        {
            if (history.Count == 0)
            {
                return;
            }
            currentProfileAndCheckBoxState = PopKeymapFromHistory();
            // The field is pointed at the snapshot's Profile object instead of being copied into.
            currentProfileKeymapData = currentProfileAndCheckBoxState.Profile;
            PointingStickTapState = currentProfileAndCheckBoxState.PointingStickTap;
            currentKeyboardData.PointingStickTap = currentProfileAndCheckBoxState.PointingStickTap;
            GesturePadSideLeftState = currentProfileAndCheckBoxState.GesturePad[0];
            GesturePadFrontLeftState = currentProfileAndCheckBoxState.GesturePad[1];
            GesturePadFrontRightState = currentProfileAndCheckBoxState.GesturePad[2];
            GesturePadSideRightState = currentProfileAndCheckBoxState.GesturePad[3];
            for (int i = 0; i < 4; i++)
            {
                currentKeyboardData.GesturePad[i] = currentProfileAndCheckBoxState.GesturePad[i];
            }
            switch (SelectedProfileNo)
            {
                case 0:
                    currentProfileKeymapData.CopyTo(this.currentKeymapData.Profile1);
                    break;
                case 1:
                    currentProfileKeymapData.CopyTo(this.currentKeymapData.Profile2);
                    break;
                case 2:
                    currentProfileKeymapData.CopyTo(this.currentKeymapData.Profile3);
                    break;
                case 3:
                    currentProfileKeymapData.CopyTo(this.currentKeymapData.Profile4);
                    break;
            }
            UpdateAfterKeymapChange();
        }

        /// <summary>
        /// Without history the page may close at once. Otherwise message 1003 decides: RightOrClose
        /// keeps the page, and any other answer lets it close and drop the edits.
        /// </summary>
        private bool CanCloseThisPage()
        {
            if (!IsChanged)
            {
                return true;
            }
            if (messageWindowGenerator.ShowMessage1003() == MessageWindowResult.RightOrClose)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each command wraps a method with no can-execute delegate, so Prism treats all of them as
        /// always executable. Enablement is shown through bound properties such as
        /// WriteButtonIsEnabled and IsUndoButtonEnabled instead.
        /// </summary>
        private void SetCommands()
        {
            GoToBackPageDelegateCommand = new DelegateCommand(GoToBackPageCommand);
            UndoDelegateCommand = new DelegateCommand(UndoCommand);
            WriteToSYROVODelegateCommand = new DelegateCommand(WriteToSYROVOCommand);
            ChangeProfileSelectionDelegateCommand = new DelegateCommand(ChangeProfileSelectionCommand);
            ChangeFnkeySelectionDelegateCommand = new DelegateCommand(ChangeFnkeySelectioCommand);
            ChangeAssignFnkeySelectionDelegateCommand = new DelegateCommand(ChangeAssignFnkeySelectionCommand);
            ChangeEnglishTemplateSelectionDelegateCommand = new DelegateCommand(ChangeEnglishTemplateSelectionCommand);
            ChangeJapaneseTemplateSelectionDelegateCommand = new DelegateCommand(ChangeJapaneseTemplateSelectionCommand);
            UpdatePointingStickTapDelegateCommand = new DelegateCommand(UpdatePointingStickTapCommand);
            UpdateGesturePadDelegateCommand = new DelegateCommand(UpdateGesturePadCommand);
            ShowPointingStickLineDelegateCommand = new DelegateCommand(ShowPointingStickLineCommand);
            HidePointingStickLineDelegateCommand = new DelegateCommand(HidePointingStickLineCommand);
        }

        #region commands

        public DelegateCommand GoToBackPageDelegateCommand { get; private set; }
        public DelegateCommand UndoDelegateCommand { get; private set; }
        public DelegateCommand WriteToSYROVODelegateCommand { get; private set; }
        public DelegateCommand ChangeProfileSelectionDelegateCommand { get; private set; }
        public DelegateCommand ChangeFnkeySelectionDelegateCommand { get; private set; }
        public DelegateCommand ChangeAssignFnkeySelectionDelegateCommand { get; private set; }
        public DelegateCommand ChangeEnglishTemplateSelectionDelegateCommand { get; private set; }
        public DelegateCommand ChangeJapaneseTemplateSelectionDelegateCommand { get; private set; }
        public DelegateCommand UpdatePointingStickTapDelegateCommand { get; private set; }
        public DelegateCommand UpdateGesturePadDelegateCommand { get; private set; }
        public DelegateCommand ShowPointingStickLineDelegateCommand { get; private set; }
        public DelegateCommand HidePointingStickLineDelegateCommand { get; private set; }

        #endregion

        /// <summary>
        /// The state is made Normal first, so a pending selection is dropped even when the user
        /// then chooses to stay.
        /// </summary>
        private void GoToBackPageCommand()
        {
            ChangeToNormalState();
            if (!CanCloseThisPage())
            {
                return;
            }
            regionManager.RequestNavigate("MainRegion", nameof(StartPage));
        }

        #region edit command

        /// <summary>
        /// The button path drops a pending selection before undoing. The Ctrl+Z listener calls Undo
        /// directly, without it.
        /// </summary>
        private void UndoCommand()
        {
            ChangeToNormalState();
            Undo();
        }

        #endregion

        #region syrovo command

        /// <summary>
        /// Writes every working profile and the check boxes to the keyboard. On failure, message
        /// 9009 is shown and the working copies and history are kept. On success the check boxes
        /// become committed and the page is rebuilt from keyboardData.
        /// </summary>
        private async void WriteToSYROVOCommand()
        {
            ChangeToNormalState();
            ChangeHelpMenuButtonEnabledEventEntity changeHelpMenuButtonEnabledEventEntity = new ChangeHelpMenuButtonEnabledEventEntity();
            // When no key in the working profile's Normal layer holds 20737, message 1010 asks
            // first, and only Center continues. Message 1001 then follows: Left saves
            // currentKeymapData and aborts if that save fails, RightOrClose aborts, and any other
            // answer writes without saving.
            if (!currentProfileKeymapData.Normal.Any(x => x == 20737))
            {
                if (messageWindowGenerator.ShowMessage1010() == MessageWindowResult.Center)
                {
                    switch (messageWindowGenerator.ShowMessage1001())
                    {
                        case MessageWindowResult.Left:
                            if (!SaveToConfigFile(currentKeymapData))
                            {
                                return;
                            }
                            break;
                        case MessageWindowResult.RightOrClose:
                            return;
                    }
                }
                else
                {
                    return;
                }
            }
            // Every path after this point publishes StopProcessingEvent, so the processing overlay
            // cannot stay up after the await.
            eventAggregator.GetEvent<StartProcessingEvent>().Publish(new StartProcessingEventEntity(Resources.KeymapPage_WritingSYROVO_DetailUpLabel, Resources.KeymapPage_WritingSYROVO_DetailBottomLabel));
            var result = await keyboardDriver.WriteAllKeymaps(currentKeymapData, currentKeyboardData);
            if (result != WriteToSYROVOResult.Success)
            {
                messageWindowGenerator.ShowMessage9009();
                eventAggregator.GetEvent<StopProcessingEvent>().Publish();
                return;
            }
            // Copies the working check boxes over keyboardData. ResetKeymapPage then reloads the
            // working copies from keyboardData and clears history.
            currentKeyboardData.CopyTo(keyboardData);
            eventAggregator.GetEvent<StopProcessingEvent>().Publish();
            messageWindowGenerator.ShowMessage1004();
            ResetKeymapPage();
        }

        #endregion

        /// <summary>
        /// Registers the page's listeners and publishes the initial DIP switch, tap and gesture pad
        /// values, plus a help-menu entity with default flags. Every subscription here has a
        /// matching call in Unsubscribe.
        /// </summary>
        private void Subscribe()
        {
            eventAggregator.GetEvent<ClickVirtualKeyEvent>().Subscribe(ClickVirtualKeyListener);
            eventAggregator.GetEvent<ClickAssignKeyEvent>().Subscribe(ClickAssignKeyEventListener);
            eventAggregator.GetEvent<ClickAssignFnKeyEvent>().Subscribe(ClickAssignFnKeyEventListener);
            eventAggregator.GetEvent<ClickAssignFn2KeyEvent>().Subscribe(ClickAssignFn2KeyEventListener);
            eventAggregator.GetEvent<ClickAssignFn3KeyEvent>().Subscribe(ClickAssignFn3KeyEventListener);
            eventAggregator.GetEvent<ClickControlZEvent>().Subscribe(ClickControlZEventListener);
            eventAggregator.GetEvent<ClickFnTabEvent>().Subscribe(ClickFnTabEventListener);
            eventAggregator.GetEvent<ClickCloseButtonEvent>().Subscribe(ClickCloseButtonEventListener);
            eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Subscribe(ClickVirtualFnKeyEventListener);
            eventAggregator.GetEvent<ClickVirtualFn2KeyEvent>().Subscribe(ClickVirtualFn2KeyEventListener);
            eventAggregator.GetEvent<ClickVirtualFn3KeyEvent>().Subscribe(ClickVirtualFn3KeyEventListener);
            eventAggregator.GetEvent<ChangeKeymapPageStateEvent>().Subscribe(ChangeKeymapPageStateEventListener);
            eventAggregator.GetEvent<UpdateDipSwitchEvent>().Publish(new UpdateDipSwitchEventEntity(keyboardData.DipSwitch, "KeymapDipSwitch"));
            eventAggregator.GetEvent<UpdatePointingStickTapEvent>().Publish(new UpdatePointingStickTapEventEntity(keyboardData.PointingStickTap, "PointingStickTap"));
            eventAggregator.GetEvent<UpdateGesturePadEvent>().Publish(new UpdateGesturePadEventEntity(keyboardData.GesturePad, "GesturePad"));
            eventAggregator.GetEvent<ClickOpenConfigFileMenuEvent>().Subscribe(ClickOpenConfigFileMenuEventListener);
            eventAggregator.GetEvent<ClickSaveCurrentProfileMenuEvent>().Subscribe(ClickSaveCurrentProfileMenuEventListener);
            eventAggregator.GetEvent<ClickSaveConfigFileMenuEvent>().Subscribe(ClickSaveConfigFileMenuEventListener);
            eventAggregator.GetEvent<ClickRollbackMenuEvent>().Subscribe(ClickRollbackMenuEventListener);
            eventAggregator.GetEvent<ClickRollbackAllMenuEvent>().Subscribe(ClickRollbackAllMenuEventListener);
            eventAggregator.GetEvent<ClickReturnToInitialMenuEvent>().Subscribe(ClickReturnToInitialMenuEventListener);
            eventAggregator.GetEvent<ClickReturnAllToInitialMenuEvent>().Subscribe(ClickReturnAllToInitialMenuEventListener);
            eventAggregator.GetEvent<ChangeHelpMenuButtonEnabledEvent>().Publish(new ChangeHelpMenuButtonEnabledEventEntity());
        }

        private void Unsubscribe()
        {
            eventAggregator.GetEvent<ClickVirtualKeyEvent>().Unsubscribe(ClickVirtualKeyListener);
            eventAggregator.GetEvent<ClickAssignKeyEvent>().Unsubscribe(ClickAssignKeyEventListener);
            eventAggregator.GetEvent<ClickAssignFnKeyEvent>().Unsubscribe(ClickAssignFnKeyEventListener);
            eventAggregator.GetEvent<ClickAssignFn2KeyEvent>().Unsubscribe(ClickAssignFn2KeyEventListener);
            eventAggregator.GetEvent<ClickAssignFn3KeyEvent>().Unsubscribe(ClickAssignFn3KeyEventListener);
            eventAggregator.GetEvent<ClickControlZEvent>().Unsubscribe(ClickControlZEventListener);
            eventAggregator.GetEvent<ClickFnTabEvent>().Unsubscribe(ClickFnTabEventListener);
            eventAggregator.GetEvent<ClickCloseButtonEvent>().Unsubscribe(ClickCloseButtonEventListener);
            eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Unsubscribe(ClickVirtualFnKeyEventListener);
            eventAggregator.GetEvent<ClickVirtualFn2KeyEvent>().Unsubscribe(ClickVirtualFn2KeyEventListener);
            eventAggregator.GetEvent<ClickVirtualFn3KeyEvent>().Unsubscribe(ClickVirtualFn3KeyEventListener);
            eventAggregator.GetEvent<ChangeKeymapPageStateEvent>().Unsubscribe(ChangeKeymapPageStateEventListener);
            eventAggregator.GetEvent<ClickOpenConfigFileMenuEvent>().Unsubscribe(ClickOpenConfigFileMenuEventListener);
            eventAggregator.GetEvent<ClickSaveCurrentProfileMenuEvent>().Unsubscribe(ClickSaveCurrentProfileMenuEventListener);
            eventAggregator.GetEvent<ClickSaveConfigFileMenuEvent>().Unsubscribe(ClickSaveConfigFileMenuEventListener);
            eventAggregator.GetEvent<ClickRollbackMenuEvent>().Unsubscribe(ClickRollbackMenuEventListener);
            eventAggregator.GetEvent<ClickRollbackAllMenuEvent>().Unsubscribe(ClickRollbackAllMenuEventListener);
            eventAggregator.GetEvent<ClickReturnToInitialMenuEvent>().Unsubscribe(ClickReturnToInitialMenuEventListener);
            eventAggregator.GetEvent<ClickReturnAllToInitialMenuEvent>().Unsubscribe(ClickReturnAllToInitialMenuEventListener);
        }

        /// <summary>
        /// First applies the rules that refuse some target keys, then dispatches on the page state.
        /// A click from Normal or ClickedVirtualKey selects or reselects the target. A click from
        /// ClickedAssignKey completes the assignment and returns to Normal.
        /// </summary>
        private void ClickVirtualKeyListener(ClickVirtualKeyEventEntity entity)
        {
            // Every check below uses the key's Normal-layer value, whichever layer was clicked.
            int UsageId = currentProfileKeymapData.Normal[entity.KeyNumber];
            // The Fn1 layer is refused for keys whose Normal value the library reports as special
            // for this type and DIP switch.
            if (entity.fnMode == FnMode.WithFn1 && (keyboardLibrary.IsSpecialKey(UsageId, entity.KeyNumber, keyboardData.TypeNumber, keyboardData.DipSwitch)))
            {
                ChangeToNormalState();
                messageWindowGenerator.ShowMessage1008();
                return;
            }
            // When isCheckingFunction is true, a Fn layer is refused only on a key whose Normal
            // value is that same layer's code, for example WithFn2 on a key holding 20738.
            if (fileManager.appConfigData.isCheckingFunction)
            {
                if ((entity.fnMode == FnMode.WithFn1 && UsageId == 20737) || (entity.fnMode == FnMode.WithFn2 && UsageId == 20738) || (entity.fnMode == FnMode.WithFn3 && UsageId == 20739))
                {
                    ChangeToNormalState();
                    messageWindowGenerator.ShowMessage1008();
                    return;
                }
            }
            else
            {
                // When isCheckingFunction is false, any Fn layer is refused on a key whose Normal
                // value is one of the three Fn codes.
                if (entity.fnMode != FnMode.Normal)
                {
                    if (UsageId == 20737 || UsageId == 20738 || UsageId == 20739)
                    {
                        ChangeToNormalState();
                        messageWindowGenerator.ShowMessage1008();
                        return;
                    }
                }
                if (entity.fnMode != FnMode.Normal)
                {
                    // A pending assign key holding one of the three Fn codes cannot go into a Fn
                    // layer. It ends with 1015 for a forbidden code on a key above 85, and with
                    // 1012 otherwise. Both return before RequestKeymap.
                    if (currentKeymapPageState == KeymapPageState.ClickedAssignKey && (usageIdForAssignKey == 20737 || usageIdForAssignKey == 20738 || usageIdForAssignKey == 20739))
                    {
                        if (ConstDefinition.TouchPadForbiddenUsageId.Contains(usageIdForAssignKey) && entity.KeyNumber > 85)
                        {
                            ChangeToNormalState();
                            messageWindowGenerator.ShowMessage1015();
                            return;
                        }
                        ChangeToNormalState();
                        messageWindowGenerator.ShowMessage1012();
                        return;
                    }
                }
            }

            switch(this.currentKeymapPageState)
            {
                case KeymapPageState.Normal:
                    ChangeToClickedVirtualKeyState(entity.KeyNumber, entity.fnMode);
                    break;
                case KeymapPageState.ClickedVirtualKey:
                    ChangeToClickedVirtualKeyState(entity.KeyNumber, entity.fnMode);
                    break;
                case KeymapPageState.ClickedAssignKey:
                    RequestKeymap(entity.KeyNumber, entity.fnMode, usageIdForAssignKey);
                    // Modifiers are reset after the assignment, so the next pair starts with an
                    // empty mask.
                    ResetShortCutState();
                    ChangeToNormalState();
                    break;
            }
        }

        /// <summary>
        /// Records the virtual keyboard's selected Fn tab in propertyData. The Fn2 and Fn3 handlers
        /// below do the same.
        /// </summary>
        private void ClickVirtualFnKeyEventListener(ClickVirtualFnKeyEventEntity entity)
        {
            propertyData.FnkeyNo = SelectedFnKeyNo;
        }

        private void ClickVirtualFn2KeyEventListener(ClickVirtualFn2KeyEventEntity entity)
        {
            propertyData.FnkeyNo = SelectedFnKeyNo;
        }

        private void ClickVirtualFn3KeyEventListener(ClickVirtualFn3KeyEventEntity entity)
        {
            propertyData.FnkeyNo = SelectedFnKeyNo;
        }

        /// <summary>
        /// Entities with a negative UsageId are ignored. From Normal or ClickedAssignKey a click
        /// selects or replaces the code and sets the tip. From ClickedVirtualKey it completes the
        /// assignment onto the remembered key and layer.
        /// </summary>
        private void ClickAssignKeyEventListener(ClickAssignKeyEventEntity entity)
        {
            if (entity.UsageId < 0)
            {
                return;
            }
            switch (currentKeymapPageState)
            {
                case KeymapPageState.Normal:
                case KeymapPageState.ClickedAssignKey:
                    KeyboardLayoutType keyboardLayoutType = keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber);

                    try
                    {
                        // A tip appears only with template 3 and when the layout's tip table has
                        // an entry for the code. Otherwise the tip is cleared.
                        if (keyboardLayoutType == KeyboardLayoutType.English && ConstDefinition.EnglishShortCutKeyTip.ContainsKey(entity.UsageId) && SelectedTemplateNo == 3)
                        {
                            NormalKeyContent = ConstDefinition.EnglishShortCutKeyTip[(entity.UsageId)];
                        }
                        else if (keyboardLayoutType == KeyboardLayoutType.Japanese && ConstDefinition.JapaneseShortCutKeyTip.ContainsKey(entity.UsageId) && SelectedTemplateNo == 3)
                        {
                            NormalKeyContent = ConstDefinition.JapaneseShortCutKeyTip[(entity.UsageId)];
                        }
                        else
                        {
                            NormalKeyContent = "";
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    ChangeToClickedAssignKeyState(entity.UsageId);
                    break;
                case KeymapPageState.ClickedVirtualKey:
                    // The key and layer stored by ChangeToClickedVirtualKeyState become the
                    // target, and the clicked code the value.
                    RequestKeymap(keyNumberForVirtualKey, fnModeForVirtualKey, entity.UsageId);
                    ResetShortCutState();
                    ChangeToNormalState();
                    break;
            }
        }

        /// <summary>
        /// Toggles the assignment keyboard's layer through ToolUtility.ReverseAssignFnMode for
        /// 20737 and the selected tab. It republishes both keyboard events, then drops a pending
        /// code picked on the previous layer.
        /// </summary>
        private void ClickAssignFnKeyEventListener()
        {
            currentAssignKeyboardFnMode = ToolUtility.ReverseAssignFnMode(20737, currentAssignKeyboardFnMode, SelectedAssignFnKeyNo);
            eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentProfileKeymapData, currentAssignKeyboardFnMode));
            eventAggregator.GetEvent<UpdateAssignFnKeyEvent>().Publish(currentAssignKeyboardFnMode);
            ChangeToNormalStateIfClickedAssignKeyState();
        }

        /// <summary>
        /// Same toggle as the Fn1 listener, driven by 20738.
        /// </summary>
        private void ClickAssignFn2KeyEventListener()
        {
            currentAssignKeyboardFnMode = ToolUtility.ReverseAssignFnMode(20738, currentAssignKeyboardFnMode, SelectedAssignFnKeyNo);
            eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentProfileKeymapData, currentAssignKeyboardFnMode));
            eventAggregator.GetEvent<UpdateAssignFnKeyEvent>().Publish(currentAssignKeyboardFnMode);
            ChangeToNormalStateIfClickedAssignKeyState();
        }

        /// <summary>
        /// Same toggle as the Fn1 listener, driven by 20739.
        /// </summary>
        private void ClickAssignFn3KeyEventListener()
        {
            currentAssignKeyboardFnMode = ToolUtility.ReverseAssignFnMode(20739, currentAssignKeyboardFnMode, SelectedAssignFnKeyNo);
            eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentProfileKeymapData, currentAssignKeyboardFnMode));
            eventAggregator.GetEvent<UpdateAssignFnKeyEvent>().Publish(currentAssignKeyboardFnMode);
            ChangeToNormalStateIfClickedAssignKeyState();
        }

        /// <summary>
        /// Only a request for Normal is acted on, and requests for any other state are ignored.
        /// </summary>
        private void ChangeKeymapPageStateEventListener(KeymapPageState state)
        {
            switch (state)
            {
                case KeymapPageState.Normal:
                    ChangeToNormalState();
                    break;
            }
        }

        /// <summary>
        /// The main window closes only after CanCloseThisPage allows it.
        /// </summary>
        private void ClickCloseButtonEventListener()
        {
            if (CanCloseThisPage())
            {
                eventAggregator.GetEvent<CloseMainWindowEvent>().Publish();
            }
        }

        #region keyboard commands

        private void ClickControlZEventListener()
        {
            Undo();
        }

        #endregion

        #region fn tab commands

        /// <summary>
        /// Indexes 0 and 1 request the fixed Normal and WithFn1 layers. Indexes 2 and 3 pass
        /// fnModeForVirtualKey, the layer of the last virtual-key selection.
        /// </summary>
        private void ClickFnTabEventListener()
        {
            propertyData.FnkeyNo = SelectedFnKeyNo;
            switch (SelectedFnKeyNo)
            {
                case 0:
                    eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Publish(new ClickVirtualFnKeyEventEntity(FnMode.Normal));
                    break;
                case 1:
                    eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Publish(new ClickVirtualFnKeyEventEntity(FnMode.WithFn1));
                    break;
                case 2:
                    eventAggregator.GetEvent<ClickVirtualFn2KeyEvent>().Publish(new ClickVirtualFn2KeyEventEntity(fnModeForVirtualKey));
                    break;
                case 3:
                    eventAggregator.GetEvent<ClickVirtualFn3KeyEvent>().Publish(new ClickVirtualFn3KeyEventEntity(fnModeForVirtualKey));
                    break;
            }
        }

        #endregion

        #region filemenu commands

        /// <summary>
        /// After a successful load the keyboards are redrawn and 1005 is shown. Failures have
        /// already shown their own message inside LoadConfigFile.
        /// </summary>
        private void ClickOpenConfigFileMenuEventListener()
        {
            ChangeToNormalState();
            if (LoadConfigFile(SelectedProfileNo))
            {
                eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Publish(new UpdateVirtualKeyboardEventEntity(keyboardData, currentProfileKeymapData, propertyData, false));
                eventAggregator.GetEvent<UpdateAssignKeyEvent>().Publish(new UpdateAssignKeyEventEntity(currentProfileKeymapData, currentAssignKeyboardFnMode));
                messageWindowGenerator.ShowMessage1005();
            }
        }

        /// <summary>
        /// Saves the selected working profile only, and shows 1006 when the write succeeds.
        /// </summary>
        private void ClickSaveCurrentProfileMenuEventListener()
        {
            ChangeToNormalState();
            if (SaveCurrentProfileToConfigFile(currentProfileKeymapData))
            {
                messageWindowGenerator.ShowMessage1006();
            }
        }

        /// <summary>
        /// Saves all four working profiles, and shows 1006 when the write succeeds.
        /// </summary>
        private void ClickSaveConfigFileMenuEventListener()
        {
            ChangeToNormalState();
            if (SaveToConfigFile(currentKeymapData))
            {
                messageWindowGenerator.ShowMessage1006();
            }
        }
        #endregion

        #region edit menu commands

        /// <summary>
        /// Reuses the load path with keyboardData's values and the single save type. Only the
        /// selected profile is reverted, but all check boxes are, and the step can be undone.
        /// </summary>
        private void ClickRollbackMenuEventListener()
        {
            ChangeToNormalState();
            RequestKeymap(keyboardData.Keymap, keyboardData.PointingStickTap, keyboardData.GesturePad, ConstDefinition.ConfigFileSaveType_Single);
        }

        /// <summary>
        /// The all-profiles variant: the whole working keymap and the check boxes are reverted from
        /// keyboardData.
        /// </summary>
        private void ClickRollbackAllMenuEventListener()
        {
            ChangeToNormalState();
            RequestKeymap(keyboardData.Keymap, keyboardData.PointingStickTap, keyboardData.GesturePad, ConstDefinition.ConfigFileSaveType_All);
        }

        /// <summary>
        /// Reverts the selected profile to fresh library defaults and the check boxes to
        /// baseKeyboardData. Only the working copies change here, and nothing is written to the
        /// keyboard.
        /// </summary>
        private void ClickReturnToInitialMenuEventListener()
        {
            ChangeToNormalState();
            RequestKeymap(keyboardLibrary.GetDefaultKeymapData(keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion, false), baseKeyboardData.PointingStickTap, baseKeyboardData.GesturePad, ConstDefinition.ConfigFileSaveType_Single);
        }

        /// <summary>
        /// Unlike the single return, this writes to the keyboard at once. Message 1011 decides
        /// first: Left saves the committed keymap and aborts if that fails, RightOrClose aborts,
        /// and any other answer goes straight to writing.
        /// </summary>
        private async void ClickReturnAllToInitialMenuEventListener()
        {
            ChangeToNormalState();
            MessageWindowResult messageResult = messageWindowGenerator.ShowMessage1011();
            switch (messageResult)
            {
                case MessageWindowResult.Left:
                    if (!SaveToConfigFile(keyboardData.Keymap))
                    {
                        return;
                    }
                    break;
                case MessageWindowResult.RightOrClose:
                    return;
            }

            eventAggregator.GetEvent<StartProcessingEvent>().Publish(new StartProcessingEventEntity(Resources.KeymapPage_WritingSYROVO_DetailUpLabel, Resources.KeymapPage_WritingSYROVO_DetailBottomLabel));
            // baseKeymapData is the set fetched by the most recent UpdateAfterKeymapChange.
            var result = await keyboardDriver.ReturnToInitial(SelectedProfileNo, keyboardData, baseKeyboardData, baseKeymapData);
            if (result != WriteToSYROVOResult.Success)
            {
                messageWindowGenerator.ShowMessage9009();
                eventAggregator.GetEvent<StopProcessingEvent>().Publish();
                return;
            }
            eventAggregator.GetEvent<StopProcessingEvent>().Publish();
            messageWindowGenerator.ShowMessage1004();
            // History is cleared before ReturnToInitial replaces both the committed and the
            // working data, so the write cannot be undone and IsChanged reads false.
            ClearHistory();
            ReturnToInitial(keyboardLibrary.GetDefaultKeymapData(keyboardData.TypeNumber, keyboardData.DipSwitch, keyboardData.FirmVersion, false));
        }


        #endregion

        /// <summary>
        /// Returning false means this instance is never reused for a later navigation request.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        /// <summary>
        /// Drops every listener registered in Subscribe, so this instance stops reacting once the
        /// page is left.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            logger.Info("Off");
            Unsubscribe();
        }

        /// <summary>
        /// Starts with profile index 0, matching SelectedProfileNo on a new instance, and copies
        /// keyboardData into currentKeyboardData. It picks the cursor image from the keyboard
        /// colour, subscribes, and then builds the working copies through ResetKeymapPage.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            logger.Info("On");
            propertyData.ProfileNo = 0;
            keyboardData.Keymap.Profile1.CopyTo(keyboardData.Property.SelectedProfile);
            PointingStickTapState = keyboardData.PointingStickTap;
            GesturePadSideLeftState = keyboardData.GesturePad[0];
            GesturePadFrontLeftState = keyboardData.GesturePad[1];
            GesturePadFrontRightState = keyboardData.GesturePad[2];
            GesturePadSideRightState = keyboardData.GesturePad[3];
            keyboardData.CopyTo(currentKeyboardData);

            // Only a black keyboard gets the black cursor image, and every other colour gets the
            // snow image.
            if (keyboardLibrary.GetKeyboardColor(keyboardData.TypeNumber) == KeyboardColorType.Black)
            {
                MouseCursorImage = new BitmapImage(new Uri(ConstDefinition.UrlForMouseCursorBlack));
            }
            else
            {
                MouseCursorImage = new BitmapImage(new Uri(ConstDefinition.UrlForMouseCursorSnow));
            }

            Subscribe();
            ResetKeymapPage();
        }
    }
}
