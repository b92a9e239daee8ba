/*
 * Draws one key of an on-screen keyboard and turns mouse clicks and drops on it into
 * ClickVirtualKeyEvent messages that carry the key number and Fn mode. Update compares this key's
 * profile usage id with the keyboard default to set the modified background, label image, shortcut
 * circle and tooltip. It also stores the Fn mode and usage data that later hover checks read.
 * Aggregator listeners supply the color type, the interactive flag, hover stroke widths and a
 * reset that clears clicked masks. A Black color type drives the unsuffixed elements, and any
 * other color type drives their _Snow twins.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Prism.Events;
using PelreNor.Events;
using PelreNor.Events.Click;
using PelreNor.Events.Update;
using PelreNor.Models;
using PelreNor.Models.Definitions;
using PelreNor.ViewModels;

namespace PelreNor.Views
{
    /// <summary>
    /// Interaction logic for virtual keys on a keyboard.
    /// </summary>
    public partial class VirtualKey : UserControl
    {
        #region --- Field(s) ---

        /// <summary>
        /// Key number defined on the keyboard(UsageId)
        /// </summary>
        public static readonly DependencyProperty KeyNumberProperty =
           DependencyProperty.Register(
            "KeyNumber",
            typeof(int),
            typeof(VirtualKey),
            new FrameworkPropertyMetadata(0));

        /// <summary>
        /// Is the key "Enter"
        /// </summary>
        public static readonly DependencyProperty IsEnterProperty =
           DependencyProperty.Register(
            "IsEnter",
            typeof(bool),
            typeof(VirtualKey),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Is the key "ShortCut"
        /// </summary>
        public static readonly DependencyProperty IsShortCutProperty =
           DependencyProperty.Register(
            "IsShortCut",
            typeof(bool),
            typeof(VirtualKey),
            new FrameworkPropertyMetadata(false));

        /// <summary>Virtual key view model</summary>
        private VirtualKeyViewModel viewModel;

        /// <summary>Message window generator</summary>
        private IMessageWindowGenerator messageWindowGenerator;

        /// <summary>Keyboard Layout Type (English/Japanese).</summary>
        private KeyboardLayoutType currentKeyboardLayoutType;

        /// <summary>Color Type of the keyboard (White/Black).</summary>
        private KeyboardColorType currentKeyboardColorType;

        /// <summary>Keyboard series</summary>
        private KeyboardSeries currentKeyboardSeries;

        /// <summary>Keyboard Data</summary>
        private KeyboardData currentKeyboardData;

        /// <summary>Default profile data</summary>
        private ProfileData defaultProfileData = new ProfileData();

        /// <summary>FN mode</summary>
        private FnMode currentFnMode;

        /// <summary>Can MouseOver</summary>
        private bool canMouseOver = true;

        /// <summary>
        /// UsageId of this key in the normal mode of the profile.
        /// </summary>
        private int currentNormalUsageId;
        /// <summary>
        /// Current key number defined on the keyboard.
        /// </summary>
        private int currentKeyNumber;

        /// <summary>Type no.</summary>
        private string currentTypeNumber = "";

        /// <summary>Dipswitch</summary>
        private bool[] currentDipSwitch = new bool[6];

        /// <summary>Is it interactive?</summary>
        private bool isInteractive = true;

        /// <summary>Mouse left button down flag</summary>
        private bool isLeftMouseDown = false;

        /// <summary>Path of the previous image</summary>
        private string previousPath = "";

        /// <summary>UsageId of the previous keys</summary>
        private int previousUsageId = -1;

        /// <summary>
        /// Modified key number and the FN mode it was modified in
        /// </summary>
        private Dictionary<int, FnMode> ModifiedKeycode
            = new Dictionary<int, FnMode>();

        /// <summary>
        /// Is it corrected?
        /// </summary>
        private bool isModified = false;
        #endregion

        #region --- Constructor(s) ---

        /// <summary>
        /// Initialize
        /// </summary>
        public VirtualKey()
        {
            // InitializeComponent creates the named mask, background and image elements that the
            // handlers below touch, so it has to run before anything else in the constructor.
            this.InitializeComponent();

            // Subscriptions are made only when a data context is already present once
            // InitializeComponent returns; a control without one never receives reset,
            // interactive, page-state or color updates.
            if (this.DataContext != null)
            {
                // The view model supplies the event aggregator, keyboard library, resource
                // manager, logger, property data and keyboard data used throughout the control.
                this.viewModel = this.DataContext as VirtualKeyViewModel;
                // Must follow the assignment above, because Subscribe reads the aggregator through
                // viewModel.
                Subscribe();
            }
        }

        /// <summary>
        /// Finalize
        /// </summary>
        ~VirtualKey()
        {
            // Subscriptions are removed only when the constructor stored a view model; otherwise
            // there is no aggregator to detach from.
            if (viewModel != null)
            {
                Unsubscribe();
            }
        }
        #endregion

        #region --- KeyNumber ---

        /// <summary>
        /// KeyNumber property definition
        /// </summary>
        public int KeyNumber
        {
            // KeyNumber indexes the Normal and WithFn1 to WithFn3 arrays in Update and is the key
            // stored in ModifiedKeycode. It is also tested against ConstDefinition.MouseKey and
            // SlideKey to pick which element set this key uses, and it defaults to 0.
            get => (int)GetValue(KeyNumberProperty);
            set => SetValue(KeyNumberProperty, value);
        }
        #endregion

        #region --- IsEnter ---

        /// <summary>
        /// IsEnter property definition.
        /// </summary>
        public bool IsEnter
        {
            // IsEnter is checked before the MouseKey and SlideKey lists in every branch that picks
            // an element set, so an Enter key uses the Enter elements even if its number also
            // appears in one of those lists.
            get => (bool)GetValue(IsEnterProperty);
            set => SetValue(IsEnterProperty, value);
        }
        #endregion

        #region --- IsShortCut ---

        /// <summary>
        /// IsShortCut property definition.
        /// </summary>
        public bool IsShortCut
        {
            // IsShortCut is rewritten by every Update call and passed to both the image path
            // lookup and the image loader in UpdateLabel, so it changes which label image the key
            // shows.
            get => (bool)GetValue(IsShortCutProperty);
            set => SetValue(IsShortCutProperty, value);
        }
        #endregion

        #region --- EventHandler

        /// <summary>
        /// Has a subscription to the event.
        /// </summary>
        private void Subscribe()
        {
            // ResetVirtualKeyEvent is subscribed without a thread option, so Prism runs the
            // listener on the publishing thread. PreviewMouseLeftButtonUpCommand relies on that:
            // every key's reset finishes before this key draws its own clicked state.
            this.viewModel.eventAggregator.GetEvent<ResetVirtualKeyEvent>().Subscribe(
                ResetVirtualKeyEventListener);
            // The other three listeners are dispatched on the UI thread, where the mouse handlers
            // that read the fields and element properties they set also run.
            this.viewModel.eventAggregator.GetEvent<ChangeVirtualKeyboardInteractiveEvent>().Subscribe(
                ChangeVirtualKeyboardInteractiveEventListener, ThreadOption.UIThread);
            this.viewModel.eventAggregator.GetEvent<NotificateCurrentKeymapPageStateEvent>().Subscribe(
                NotificateCurrentKeymapPageStateEventListener, ThreadOption.UIThread);
            this.viewModel.eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Subscribe(
                UpdateVirtualKeyboardEventListener, ThreadOption.UIThread);
        }

        /// <summary>
        /// Unsubscribing from events.
        /// </summary>
        private void Unsubscribe()
        {
            // Each Unsubscribe passes the same method group that Subscribe registered, which is
            // how Prism finds the subscription to remove.
            this.viewModel.eventAggregator.GetEvent<ResetVirtualKeyEvent>().Unsubscribe(ResetVirtualKeyEventListener);
            this.viewModel.eventAggregator.GetEvent<ChangeVirtualKeyboardInteractiveEvent>().Unsubscribe(
                ChangeVirtualKeyboardInteractiveEventListener);
            this.viewModel.eventAggregator.GetEvent<NotificateCurrentKeymapPageStateEvent>().Unsubscribe(
                NotificateCurrentKeymapPageStateEventListener);
            this.viewModel.eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Unsubscribe(
                UpdateVirtualKeyboardEventListener);
        }

        /// <summary>
        /// Retreve this instance to default state.
        /// </summary>
        private void ResetVirtualKeyEventListener()
        {
            // Runs on every key whenever any key is clicked. For the key kind chosen by IsEnter,
            // MouseKey or SlideKey, it hides the clicked mask. When the last Update found the key
            // modified, it also shows the modified background again and redraws the label.
            var keyboardLayoutType = viewModel.keyboardLibrary.GetKeyboardLayoutType(viewModel.keyboardData.TypeNumber);
            // Only Black selects the unsuffixed elements and the black-background shortcut icon;
            // any other color type falls through to the _Snow branch.
            if (currentKeyboardColorType == KeyboardColorType.Black)
            {
                // The shortcut icon is reset for every key, modified or not, which undoes the
                // opposite icon that a click sets.
                this.ShortCutImage.Source = new BitmapImage(new Uri(
                        ConstDefinition.UrlForShortCutIcon_BlackBackground));
                if (this.IsEnter == true)
                {
                    this.EnterMaskForClicked.Visibility =
                    Visibility.Hidden;

                    // Unmodified keys skip the label redraw, so their label keeps whatever
                    // UpdateLabel last drew, including the click-time color if this key was the
                    // one clicked.
                    if (this.isModified)
                    {
                        this.EnterBackgroundForModified.Visibility = Visibility.Visible;
                        // Passing -1 keeps previousUsageId, so only the color changes. A modified
                        // key on a Black keyboard goes back to the White label that Update drew,
                        // and UpdateLabel reloads the image only because that path differs from
                        // the click-time one.
                        UpdateLabel(-1, KeyboardColorType.White,
                            keyboardLayoutType);
                    }
                }
                else if (ConstDefinition.MouseKey.Contains(this.KeyNumber))
                {
                    // Mouse keys have their own clicked mask and modified background, chosen when
                    // KeyNumber is listed in ConstDefinition.MouseKey.
                    this.MaskForMouseClicked.Visibility =
                    Visibility.Hidden;
                    if (this.isModified)
                    {
                        this.BackgroundForMouseModified.Visibility = Visibility.Visible;
                        UpdateLabel(-1, KeyboardColorType.White,
                            keyboardLayoutType);
                    }
                }
                else if (ConstDefinition.SlideKey.Contains(this.KeyNumber))
                {
                    // Slide keys are handled the same way with their own elements, but only when
                    // the number is not already a mouse key, because MouseKey is tested first.
                    this.MaskForSlideClicked.Visibility =
                    Visibility.Hidden;
                    if (this.isModified)
                    {
                        this.BackgroundForSlideModified.Visibility = Visibility.Visible;
                        UpdateLabel(-1, KeyboardColorType.White,
                            keyboardLayoutType);
                    }
                }
                else
                {
                    this.MaskForClicked.Visibility = Visibility.Hidden;
                    if (this.isModified)
                    {
                        this.BackgroundForModified.Visibility = Visibility.Visible;
                        UpdateLabel(-1, KeyboardColorType.White, 
                            keyboardLayoutType);
                    }
                }
            }
            else
            {
                // Mirrors the Black branch with the white-background icon and the _Snow elements.
                this.ShortCutImage.Source = new BitmapImage(new Uri(
                        ConstDefinition.UrlForShortCutIcon_WhiteBackground));
                if (this.IsEnter == true)
                {
                    this.EnterMaskForClicked_Snow.Visibility =
                    Visibility.Hidden; 
                    if (this.isModified)
                    {
                        this.EnterBackgroundForModified_Snow.Visibility = Visibility.Visible;
                        // On a non-Black keyboard the modified label is drawn with the Black color
                        // type, the same contrast pair that Update uses for modified keys.
                        UpdateLabel(-1, KeyboardColorType.Black,
                            keyboardLayoutType);
                    }
                }
                else if (ConstDefinition.MouseKey.Contains(this.KeyNumber))
                {
                    this.MaskForMouseClicked_Snow.Visibility =
                    Visibility.Hidden;
                    if (this.isModified)
                    {
                        this.BackgroundForMouseModified_Snow.Visibility = Visibility.Visible;
                        UpdateLabel(-1, KeyboardColorType.Black,
                            keyboardLayoutType);
                    }
                }
                else if (ConstDefinition.SlideKey.Contains(this.KeyNumber))
                {
                    this.MaskForSlideClicked_Snow.Visibility =
                    Visibility.Hidden;
                    if (this.isModified)
                    {
                        this.BackgroundForSlideModified_Snow.Visibility = Visibility.Visible;
                        UpdateLabel(-1, KeyboardColorType.Black,
                            keyboardLayoutType);
                    }
                }
                else
                {
                    this.MaskForClicked_Snow.Visibility = Visibility.Hidden;
                    if (this.isModified)
                    {
                        this.BackgroundForModified_Snow.Visibility = Visibility.Visible;
                        UpdateLabel(-1, KeyboardColorType.Black,
                            keyboardLayoutType);
                    }
                }
            }
        }

        /// <summary>
        /// Set the interactive status of the keys.
        /// </summary>
        /// <param name="entity">Virtual keyboard interactive event entity</param>
        private void ChangeVirtualKeyboardInteractiveEventListener(
            ChangeVirtualKeyboardInteractiveEventEntity entity)
        {
            // isInteractive gates click, drop, hover-enter and hover-leave handling. While it is
            // false, overlays keep whatever visibility they had when it changed.
            this.isInteractive = entity.IsInteractive;
        }

        /// <summary>
        /// Processing for "NotificateCurrentKeymapPageStateEvent".
        /// </summary>
        /// <param name="entity">Notificate current keymap page state event entity</param>
        private void NotificateCurrentKeymapPageStateEventListener(
            NotificateCurrentKeymapPageStateEventEntity entity)
        {
            // Only the ClickedVirtualKey state allows hover.
            if (entity.keymapPageState == KeymapPageState.ClickedVirtualKey)
            {
                this.canMouseOver = true;
            }
            else
            {
                this.canMouseOver = false;
            }

            // Only the stroke width of the hover outlines changes here: 3 in the ClickedAssignKey
            // state, and 0 in ClickedVirtualKey and Normal. Any other state leaves the widths
            // unchanged.
            switch (entity.keymapPageState)
            {
                case KeymapPageState.ClickedAssignKey:

                    // All sixteen hover outlines get the same width: four key kinds, plain and
                    // modified, in both color sets. The set for the inactive color is therefore
                    // already correct if the color type changes later.
                    this.MaskForOver.StrokeThickness = 3;
                    this.MaskForMouseOver.StrokeThickness = 3;
                    this.MaskForSlideOver.StrokeThickness = 3;
                    this.EnterMaskForOver.StrokeThickness = 3;

                    this.MaskForModifiedAndOver.StrokeThickness = 3;
                    this.MaskForMouseModifiedAndOver.StrokeThickness = 3;
                    this.MaskForSlideModifiedAndOver.StrokeThickness = 3;
                    this.EnterMaskModifiedForOver.StrokeThickness = 3;

                    this.MaskForOver_Snow.StrokeThickness = 3;
                    this.MaskForMouseOver_Snow.StrokeThickness = 3;
                    this.MaskForSlideOver_Snow.StrokeThickness = 3;
                    this.EnterMaskForOver_Snow.StrokeThickness = 3;

                    this.MaskForModifiedAndOver_Snow.StrokeThickness = 3;
                    this.MaskForMouseModifiedAndOver_Snow.StrokeThickness = 3;
                    this.MaskForSlideModifiedAndOver_Snow.StrokeThickness = 3;
                    this.EnterMaskModifiedForOver_Snow.StrokeThickness = 3;

                    break;

                case KeymapPageState.ClickedVirtualKey:
                case KeymapPageState.Normal:

                    // A width of 0 draws no stroke, so in these states showing a hover mask adds
                    // no outline.
                    this.MaskForOver.StrokeThickness = 0;
                    this.MaskForMouseOver.StrokeThickness = 0;
                    this.MaskForSlideOver.StrokeThickness = 0;
                    this.EnterMaskForOver.StrokeThickness = 0;

                    this.MaskForModifiedAndOver.StrokeThickness = 0;
                    this.MaskForMouseModifiedAndOver.StrokeThickness = 0;
                    this.MaskForSlideModifiedAndOver.StrokeThickness = 0;
                    this.EnterMaskModifiedForOver.StrokeThickness = 0;

                    this.MaskForOver_Snow.StrokeThickness = 0;
                    this.MaskForMouseOver_Snow.StrokeThickness = 0;
                    this.MaskForSlideOver_Snow.StrokeThickness = 0;
                    this.EnterMaskForOver_Snow.StrokeThickness = 0;

                    this.MaskForModifiedAndOver_Snow.StrokeThickness = 0;
                    this.MaskForMouseModifiedAndOver_Snow.StrokeThickness = 0;
                    this.MaskForSlideModifiedAndOver_Snow.StrokeThickness = 0;
                    this.EnterMaskModifiedForOver_Snow.StrokeThickness = 0;
                    break;
            }
        }

        /// <summary>
        /// Processing when a mouse enters the control.
        /// </summary>
        /// <param name="sender">Object that an event occured</param>
        /// <param name="e">Event handler</param>
        private void MouseEnterCommand(object sender, MouseEventArgs e)
        {
            UpdateByMouseEnter();
            // Entering or leaving clears the press flag, so a click counts only when the press and
            // release both happen without the pointer crossing the key's edge.
            isLeftMouseDown = false;
        }

        /// <summary>
        /// Processing when a mouse leaves the control.
        /// </summary>
        /// <param name="sender">Object that an event occured</param>
        /// <param name="e">Event handler</param>
        private void MouseLeaveCommand(object sender, MouseEventArgs e)
        {
            UpdateByMouseLeave();
            // Same reset of the press flag as on enter, so a press that leaves the key and comes
            // back does not complete a click.
            isLeftMouseDown = false;
        }

        /// <summary>
        /// Processing when the left mouse button up event is occured.
        /// </summary>
        /// <param name="sender">Object that an event occured</param>
        /// <param name="e">Event handler</param>
        private void PreviewMouseLeftButtonUpCommand(object sender, MouseEventArgs e)
        {
            // Returns before the flag is cleared, so a non-interactive key leaves isLeftMouseDown
            // as it was and publishes nothing.
            if (this.isInteractive == false)
            {
                return;
            }

            if (isLeftMouseDown == true)
            {
                viewModel.logger.Debug("Clicked!");

                // Reset the state of the "VirtualKey"
                viewModel.eventAggregator.GetEvent<ResetVirtualKeyEvent>().Publish();

                // The reset published above has already run for every subscribed key, this one
                // included, so the clicked mask shown below is not hidden again. The label is then
                // redrawn with the stored usage id in the keyboard's own color type; on a Black
                // keyboard a modified key switches from its White label to Black.
                var keyboardLayoutType =
                    this.viewModel.keyboardLibrary.GetKeyboardLayoutType(viewModel.keyboardData.TypeNumber);
                UpdateLabel(-1, this.currentKeyboardColorType, keyboardLayoutType);

                // A click shows the opposite shortcut icon from the reset (white-background on a
                // Black keyboard, black-background otherwise). It also hides the modified
                // background so the clicked mask stands alone.
                if (this.currentKeyboardColorType == KeyboardColorType.Black)
                {
                    this.ShortCutImage.Source = new BitmapImage(new Uri(
                        ConstDefinition.UrlForShortCutIcon_WhiteBackground));
                    if (this.IsEnter == true)
                    {
                        this.EnterBackgroundForModified.Visibility = Visibility.Hidden;
                        this.EnterMaskForClicked.Visibility =
                            Visibility.Visible;
                    }
                    else if (ConstDefinition.MouseKey.Contains(this.KeyNumber))
                    {
                        this.BackgroundForMouseModified.Visibility = Visibility.Hidden;
                        this.MaskForMouseClicked.Visibility =
                            Visibility.Visible;
                    }
                    else if (ConstDefinition.SlideKey.Contains(this.KeyNumber))
                    {
                        this.BackgroundForSlideModified.Visibility = Visibility.Hidden;
                        this.MaskForSlideClicked.Visibility =
                            Visibility.Visible;
                    }
                    else
                    {
                        this.BackgroundForModified.Visibility = Visibility.Hidden;
                        this.MaskForClicked.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    this.ShortCutImage.Source = new BitmapImage(new Uri(
                        ConstDefinition.UrlForShortCutIcon_BlackBackground));

                    if (this.IsEnter == true)
                    {
                        this.EnterBackgroundForModified_Snow.Visibility = Visibility.Hidden;
                        this.EnterMaskForClicked_Snow.Visibility =
                        Visibility.Visible;
                    }
                    else if (ConstDefinition.MouseKey.Contains(this.KeyNumber))
                    {
                        this.BackgroundForMouseModified_Snow.Visibility = Visibility.Hidden;
                        this.MaskForMouseClicked_Snow.Visibility =
                            Visibility.Visible;
                    }
                    else if (ConstDefinition.SlideKey.Contains(this.KeyNumber))
                    {
                        this.BackgroundForSlideModified_Snow.Visibility = Visibility.Hidden;
                        this.MaskForSlideClicked_Snow.Visibility =
                            Visibility.Visible;
                    }
                    else
                    {
                        this.BackgroundForModified_Snow.Visibility = Visibility.Hidden;
                        this.MaskForClicked_Snow.Visibility =
                        Visibility.Visible;
                    }
                }

                // Published last, after this key already shows its clicked state. It carries the
                // key number and the Fn mode stored by the latest Update.
                viewModel.eventAggregator.GetEvent<ClickVirtualKeyEvent>().Publish(
                    new ClickVirtualKeyEventEntity(this.KeyNumber, currentFnMode));
            }

            // Cleared after every interactive release, clicked or not, so the next click needs a
            // fresh press.
            isLeftMouseDown = false;
        }

        /// <summary>
        /// Processing when the left mouse button down event is occured
        /// </summary>
        /// <param name="sender">Object that an event occured</param>
        /// <param name="e">Event handler</param>
        private void PreviewMouseLeftButtonDownCommand(object sender, MouseEventArgs e)
        {
            // Non-interactive keys never arm a click, so the matching release publishes nothing.
            if (this.isInteractive == false)
            {
                return;
            }

            // Process when you start the clicking action
            isLeftMouseDown = true;
        }

        /// <summary>
        /// Processing when a drag is leaving the control(s)
        /// </summary>
        /// <param name="sender">Object that an event occured</param>
        /// <param name="e">Event handler</param>
        private void DragLeaveHandler(object sender, DragEventArgs e)
        {
            // A drag leaving the key hides the hover overlay just as the mouse does, and clears
            // the press flag.
            UpdateByMouseLeave();
            isLeftMouseDown = false;
        }

        /// <summary>
        /// Processing when a drag is entering the control(s)
        /// </summary>
        /// <param name="sender">Object that an event occured</param>
        /// <param name="e">Event handler</param>
        private void DragEnterHandler(object sender, DragEventArgs e)
        {
            // A drag entering the key draws hover with the same Fn-mode and modified-state checks
            // as a plain mouse enter.
            UpdateByMouseEnter();
            isLeftMouseDown = false;
        }

        /// <summary>
        /// Processing when the drop event has occured
        /// </summary>
        /// <param name="sender">Object that an event occured</param>
        /// <param name="e">Event handler</param>
        private void PreviewDropHandler(object sender, DragEventArgs e)
        {
            // The drop is marked handled with no effect before the interactive check. Even a
            // non-interactive key therefore consumes it and reports that nothing was dropped.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            if (this.isInteractive == false)
            {
                return;
            }

            // A drop publishes the same click message as a mouse click, but it neither resets
            // other keys nor draws the clicked mask on this one.
            viewModel.eventAggregator.GetEvent<ClickVirtualKeyEvent>().Publish(
                new ClickVirtualKeyEventEntity(this.KeyNumber, currentFnMode));
        }
        #endregion

        #region --- Method ---
        /// <summary>
        /// Updates "VirtualKey" elements and properties base on mouse enter event.
        /// </summary>
        private void UpdateByMouseEnter()
        {
            // Chooses one hover overlay from the values stored by the last Update; before any
            // Update has run, the fields still hold their initial values.
            if (this.isInteractive == false)
            {
                return;
            }

            // Do not give onmouse over flag
            // Combination numpad '−', ':' or '*' key.
            if ((this.currentFnMode == FnMode.WithFn1) &&
                 (viewModel.keyboardLibrary.IsSpecialKey(this.currentNormalUsageId, this.currentKeyNumber,
                    this.currentTypeNumber, this.currentDipSwitch) == true))
            {
                // The special-key test uses the stored Normal-mode usage id, key number, type
                // number and dip switch copy, and applies only while the key shows Fn1 mode.
                return;
            }

            // Do not give onmouse over flag
            // Fn1, Fn2 or Fn3 keys.
            if ((this.currentFnMode == FnMode.WithFn1 && this.currentNormalUsageId == 0x5101) ||
                 (this.currentFnMode == FnMode.WithFn2 && this.currentNormalUsageId == 0x5102) ||
                 (this.currentFnMode == FnMode.WithFn3 && this.currentNormalUsageId == 0x5103) )
            {
                // Each Fn mode is paired with its own usage id, and that id is compared against
                // the key's Normal-mode assignment. For example, with WithFn2 shown and a Normal
                // id of 0x5102 the method returns, while the same key in WithFn1 still gets hover
                // unless the special-key test stops it.
                return;
            }

            // Every key kind follows one rule. A key recorded as modified in the current Fn mode
            // shows the modified-and-over overlay unless its clicked mask is visible; every other
            // case shows the plain over overlay.
            if (this.currentKeyboardColorType == KeyboardColorType.Black)
            {
                if (this.IsEnter == true)
                {
                    // ModifiedKeycode holds at most this key's own entry, added by Update with the
                    // mode it was given, and Update stores that same mode in currentFnMode. After
                    // Update, the mode test below therefore matches whenever the entry exists.
                    if (this.ModifiedKeycode.ContainsKey(this.KeyNumber) == true)
                    {
                        if (ModifiedKeycode[this.KeyNumber] == this.currentFnMode)
                        {
                            // A clicked key gets the plain hover outline even when modified,
                            // because the click hid its modified background.
                            if (EnterMaskForClicked.Visibility == Visibility.Visible)
                            {
                                this.EnterMaskForOver.Visibility = Visibility.Visible;
                            }
                            else 
                            {
                                this.EnterMaskModifiedForOver.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            this.EnterMaskForOver.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.EnterMaskForOver.Visibility = Visibility.Visible;
                    }
                }
                else if (ConstDefinition.MouseKey.Contains(this.KeyNumber))
                {
                    if (this.ModifiedKeycode.ContainsKey(this.KeyNumber) == true)
                    {
                        if (ModifiedKeycode[this.KeyNumber] == this.currentFnMode)
                        {
                            if (this.MaskForMouseClicked.Visibility == Visibility.Visible)
                            {
                                this.MaskForMouseOver.Visibility = Visibility.Visible;
                            }
                            else 
                            {
                                this.MaskForMouseModifiedAndOver.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            this.MaskForMouseOver.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.MaskForMouseOver.Visibility = Visibility.Visible;
                    }
                }
                else if (ConstDefinition.SlideKey.Contains(this.KeyNumber))
                {
                    if (this.ModifiedKeycode.ContainsKey(this.KeyNumber) == true)
                    {
                        if (ModifiedKeycode[this.KeyNumber] == this.currentFnMode)
                        {
                            if (this.MaskForSlideClicked.Visibility == Visibility.Visible)
                            {
                                this.MaskForSlideOver.Visibility = Visibility.Visible;
                            }
                            else 
                            {
                                this.MaskForSlideModifiedAndOver.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            this.MaskForSlideOver.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.MaskForSlideOver.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (this.ModifiedKeycode.ContainsKey(this.KeyNumber) == true)
                    {
                        if (ModifiedKeycode[this.KeyNumber] == this.currentFnMode)
                        {
                            if (this.MaskForClicked.Visibility == Visibility.Visible)
                            {
                                this.MaskForOver.Visibility = Visibility.Visible;
                            }
                            else 
                            {
                                this.MaskForModifiedAndOver.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            this.MaskForOver.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.MaskForOver.Visibility = Visibility.Visible;
                    }
                }
            }
            else
            {
                // Same selection as the Black branch, using the _Snow elements.
                if (this.IsEnter == true)
                {
                    if (this.ModifiedKeycode.ContainsKey(this.KeyNumber) == true)
                    {
                        if (ModifiedKeycode[this.KeyNumber] == this.currentFnMode)
                        {
                            if (this.EnterMaskForClicked_Snow.Visibility == Visibility.Visible)
                            {
                                this.EnterMaskForOver_Snow.Visibility = Visibility.Visible;
                            }
                            else 
                            {
                                this.EnterMaskModifiedForOver_Snow.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            this.EnterMaskForOver_Snow.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.EnterMaskForOver_Snow.Visibility = Visibility.Visible;
                    }
                }
                else if (ConstDefinition.MouseKey.Contains(this.KeyNumber))
                {
                    if (this.ModifiedKeycode.ContainsKey(this.KeyNumber) == true)
                    {
                        if (ModifiedKeycode[this.KeyNumber] == this.currentFnMode)
                        {
                            if (this.MaskForMouseClicked_Snow.Visibility == Visibility.Visible)
                            {
                                this.MaskForMouseOver_Snow.Visibility = Visibility.Visible;
                            }
                            else 
                            {
                                this.MaskForMouseModifiedAndOver_Snow.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            this.MaskForMouseOver_Snow.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.MaskForMouseOver_Snow.Visibility = Visibility.Visible;
                    }
                }
                else if (ConstDefinition.SlideKey.Contains(this.KeyNumber))
                {
                    if (this.ModifiedKeycode.ContainsKey(this.KeyNumber) == true)
                    {
                        if (ModifiedKeycode[this.KeyNumber] == this.currentFnMode)
                        {
                            if (this.MaskForSlideClicked_Snow.Visibility == Visibility.Visible)
                            {
                                this.MaskForSlideOver_Snow.Visibility = Visibility.Visible;
                            }
                            else 
                            {
                                this.MaskForSlideModifiedAndOver_Snow.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            this.MaskForSlideOver_Snow.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.MaskForSlideOver_Snow.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (this.ModifiedKeycode.ContainsKey(this.KeyNumber) == true)
                    {
                        if (ModifiedKeycode[this.KeyNumber] == this.currentFnMode)
                        {
                            if (this.MaskForClicked_Snow.Visibility == Visibility.Visible)
                            {
                                this.MaskForOver_Snow.Visibility = Visibility.Visible;
                            }
                            else 
                            {
                                this.MaskForModifiedAndOver_Snow.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            this.MaskForOver_Snow.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.MaskForOver_Snow.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Updates "VirtualKey" elements and properties base on mouse leave event.
        /// </summary>
        private void UpdateByMouseLeave()
        {
            // Leaving hides all four hover overlays of the key kind in both color sets, so it does
            // not depend on the color type or on which overlay UpdateByMouseEnter chose.
            if (this.isInteractive == false)
            {
                return;
            }

            if (this.IsEnter == true)
            {
                this.EnterMaskForOver.Visibility = Visibility.Hidden;
                this.EnterMaskModifiedForOver.Visibility = Visibility.Hidden;
                this.EnterMaskForOver_Snow.Visibility = Visibility.Hidden;
                this.EnterMaskModifiedForOver_Snow.Visibility = Visibility.Hidden;
            }
            else if (ConstDefinition.MouseKey.Contains(this.KeyNumber))
            {
                this.MaskForMouseOver.Visibility = Visibility.Hidden;
                this.MaskForMouseModifiedAndOver.Visibility = Visibility.Hidden;
                this.MaskForMouseOver_Snow.Visibility = Visibility.Hidden;
                this.MaskForMouseModifiedAndOver_Snow.Visibility = Visibility.Hidden;
            }
            else if (ConstDefinition.SlideKey.Contains(this.KeyNumber))
            {
                this.MaskForSlideOver.Visibility = Visibility.Hidden;
                this.MaskForSlideModifiedAndOver.Visibility = Visibility.Hidden;
                this.MaskForSlideOver_Snow.Visibility = Visibility.Hidden;
                this.MaskForSlideModifiedAndOver_Snow.Visibility = Visibility.Hidden;
            }
            else
            {
                this.MaskForOver.Visibility = Visibility.Hidden;
                this.MaskForModifiedAndOver.Visibility = Visibility.Hidden;
                this.MaskForOver_Snow.Visibility = Visibility.Hidden;
                this.MaskForModifiedAndOver_Snow.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Updates the key label
        /// </summary>
        /// <param name="usageId">UsageId</param>
        /// <param name="keyboardColorType">color type (White/Black)</param>
        /// <param name="keyboardLayoutType">Layout type (English/Japanese)</param>
        private void UpdateLabel(int usageId, 
            KeyboardColorType keyboardColorType,
            KeyboardLayoutType keyboardLayoutType)
        {
            // This is an input from a keyboard, usageId is "-1".
            if (0 <= usageId)
            {
                // A non-negative id replaces the stored one, while -1 from reset and click redraws
                // the last id in another color. previousUsageId starts at -1, so a -1 call before
                // any real id passes -1 to the lookups.
                previousUsageId = usageId;
            }

            // The path depends on usage id, color, layout, control Width and IsShortCut, and it
            // serves as a cache key: the image is loaded again only when the path differs from the
            // last one loaded.
            var currentKeyImagePath = ToolUtility.GetKeyImagePath(
                    this.previousUsageId,
                    keyboardColorType,
                    keyboardLayoutType,
                    this.Width,
                    this.IsShortCut);

            if (previousPath != currentKeyImagePath)
            {
                // The image is loaded with the same five arguments that built the path, so the
                // cached path and the displayed image stay in step.
                this.KeyTextImage.Source = this.viewModel.resourceManager.GetKeyImage(
                    this.previousUsageId,
                    keyboardColorType,
                    keyboardLayoutType,
                    this.Width,
                    this.IsShortCut);

                this.KeyTextImage.Height = 36;
                // The path is recorded only after the load returns, so if the load throws, the old
                // path is kept and the next call with this path loads again.
                this.previousPath = currentKeyImagePath;
            }
        }

        /// <summary>
        /// Update keyboard data
        /// </summary>
        /// <param name="keyboardData">Keyboard data</param>
        /// <param name="ProfilekeymapData">Profile keymap data</param>
        /// <param name="fnMode">Fn mode</param>
        public void Update(
            KeyboardData keyboardData, ProfileData ProfilekeymapData, FnMode fnMode)
        {
            // To get the default data of the keyboard
            int defaultUsageId = -1;
            // All three ids start at -1. Each FnMode case below overwrites the first two, so -1
            // survives only for an FnMode value outside those four cases.
            int modifiedUsageId = -1;
            int shortCutUsageId = -1;

            // The comparison baseline is the default keymap for the type number, dip switches and
            // firmware version in the keyboardData argument.
            KeymapData defaultKeymapData = viewModel.keyboardLibrary.GetDefaultKeymapData(
                            keyboardData.TypeNumber,
                            keyboardData.DipSwitch,
                            keyboardData.FirmVersion,
                            false);

            // ProfileNo 0 to 3 selects Profile1 to Profile4, which is copied into the reused
            // defaultProfileData field. Any other value skips the copy, and the field keeps what
            // an earlier call copied or its initially constructed state.
            switch (viewModel.propertyData.ProfileNo)
            {
                case 0:
                    defaultKeymapData.Profile1.CopyTo(defaultProfileData);
                    break;
                case 1:
                    defaultKeymapData.Profile2.CopyTo(defaultProfileData);
                    break;
                case 2:
                    defaultKeymapData.Profile3.CopyTo(defaultProfileData);
                    break;
                case 3:
                    defaultKeymapData.Profile4.CopyTo(defaultProfileData);
                    break;
            }

            // Both ids come from the array for the chosen Fn mode at index KeyNumber. For example,
            // in WithFn2 with KeyNumber 30, the default profile's WithFn2[30] is compared with the
            // given profile's WithFn2[30].
            switch (fnMode)
            {
                case FnMode.Normal:
                    defaultUsageId = defaultProfileData.Normal[this.KeyNumber];
                    // The modified state and the label come from the profile passed in.
                    modifiedUsageId = ProfilekeymapData.Normal[this.KeyNumber];
                    break;
                case FnMode.WithFn1:
                    defaultUsageId = defaultProfileData.WithFn1[this.KeyNumber];
                    modifiedUsageId = ProfilekeymapData.WithFn1[this.KeyNumber];
                    break;
                case FnMode.WithFn2:
                    defaultUsageId = defaultProfileData.WithFn2[this.KeyNumber];
                    modifiedUsageId = ProfilekeymapData.WithFn2[this.KeyNumber];
                    break;
                case FnMode.WithFn3:
                    defaultUsageId = defaultProfileData.WithFn3[this.KeyNumber];
                    modifiedUsageId = ProfilekeymapData.WithFn3[this.KeyNumber];
                    break;
            }

            // Label images use the layout derived from the argument's type number.
            var keyboardLayoutType =
                this.viewModel.keyboardLibrary.GetKeyboardLayoutType(keyboardData.TypeNumber);

            // Clearing first makes ModifiedKeycode reflect only this call: afterwards it has
            // either no entry or one entry for KeyNumber with this fnMode, and Add never meets a
            // duplicate key.
            this.ModifiedKeycode.Clear();

            // Any difference counts as modified. For example, a default of 0x04 against a profile
            // value of 0x0204 differs, so the modified background is shown and the shortcut
            // handling below applies.
            if (defaultUsageId != modifiedUsageId)
            {
                // Record the modified key.
                ModifiedKeycode.Add(this.KeyNumber, fnMode);
                // isModified tells the reset listener whether to restore the modified background
                // after a click on another key.
                this.isModified = true;
                // Shows exactly one of the four modified backgrounds in the current color set,
                // matched to the key kind, and hides the other three. The other color set's
                // backgrounds are left as they were.
                if (this.currentKeyboardColorType == KeyboardColorType.Black)
                {
                    // Modified keys show the same shortcut icon for their color that the reset
                    // listener restores.
                    this.ShortCutImage.Source = new BitmapImage(new Uri(
                        ConstDefinition.UrlForShortCutIcon_BlackBackground));

                    if (this.IsEnter == true)
                    {
                        this.BackgroundForModified.Visibility = Visibility.Hidden;
                        this.BackgroundForMouseModified.Visibility = Visibility.Hidden;
                        this.BackgroundForSlideModified.Visibility = Visibility.Hidden;
                        this.EnterBackgroundForModified.Visibility = Visibility.Visible;
                    }
                    else if (ConstDefinition.MouseKey.Contains(this.KeyNumber))
                    {
                        this.BackgroundForModified.Visibility = Visibility.Hidden;
                        this.BackgroundForMouseModified.Visibility = Visibility.Visible;
                        this.BackgroundForSlideModified.Visibility = Visibility.Hidden;
                        this.EnterBackgroundForModified.Visibility = Visibility.Hidden;
                    }
                    else if (ConstDefinition.SlideKey.Contains(this.KeyNumber))
                    {
                        this.BackgroundForModified.Visibility = Visibility.Hidden;
                        this.BackgroundForMouseModified.Visibility = Visibility.Hidden;
                        this.BackgroundForSlideModified.Visibility = Visibility.Visible;
                        this.EnterBackgroundForModified.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.BackgroundForModified.Visibility = Visibility.Visible;
                        this.BackgroundForMouseModified.Visibility = Visibility.Hidden;
                        this.BackgroundForSlideModified.Visibility = Visibility.Hidden;
                        this.EnterBackgroundForModified.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // On non-Black keyboards, modified keys show the white-background shortcut
                    // icon, again matching the reset listener.
                    this.ShortCutImage.Source = new BitmapImage(new Uri(
                        ConstDefinition.UrlForShortCutIcon_WhiteBackground));

                    if (this.IsEnter == true)
                    {
                        this.BackgroundForModified_Snow.Visibility = Visibility.Hidden;
                        this.BackgroundForMouseModified_Snow.Visibility = Visibility.Hidden;
                        this.BackgroundForSlideModified_Snow.Visibility = Visibility.Hidden;
                        this.EnterBackgroundForModified_Snow.Visibility = Visibility.Visible;
                    }
                    else if (ConstDefinition.MouseKey.Contains(this.KeyNumber))
                    {
                        this.BackgroundForModified_Snow.Visibility = Visibility.Hidden;
                        this.BackgroundForMouseModified_Snow.Visibility = Visibility.Visible;
                        this.BackgroundForSlideModified_Snow.Visibility = Visibility.Hidden;
                        this.EnterBackgroundForModified_Snow.Visibility = Visibility.Hidden;
                    }
                    else if (ConstDefinition.SlideKey.Contains(this.KeyNumber))
                    {
                        this.BackgroundForModified_Snow.Visibility = Visibility.Hidden;
                        this.BackgroundForMouseModified_Snow.Visibility = Visibility.Hidden;
                        this.BackgroundForSlideModified_Snow.Visibility = Visibility.Visible;
                        this.EnterBackgroundForModified_Snow.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.BackgroundForModified_Snow.Visibility = Visibility.Visible;
                        this.BackgroundForMouseModified_Snow.Visibility = Visibility.Hidden;
                        this.BackgroundForSlideModified_Snow.Visibility = Visibility.Hidden;
                        this.EnterBackgroundForModified_Snow.Visibility = Visibility.Hidden;
                    }
                }

                // Convert modified keys.
                if (modifiedUsageId >= 0x100 && !ConstDefinition.deviceUsageId.Contains(modifiedUsageId))
                {
                    // Ids of 0x100 and above that are not in deviceUsageId are treated as
                    // shortcuts, and the label shows only the low byte. For example, 0x0204 %
                    // 0x100 = 0x04, so the label is the image for 0x04 drawn with IsShortCut true.
                    this.IsShortCut = true;

                    shortCutUsageId = modifiedUsageId % 0x100;
                    if (this.currentKeyboardColorType == KeyboardColorType.Black)
                    {
                        // Modified labels use the contrasting color type (White on a Black
                        // keyboard, Black otherwise), the same pair the reset listener uses.
                        this.UpdateLabel(
                            shortCutUsageId,
                            KeyboardColorType.White,
                            keyboardLayoutType);
                    }
                    else
                    {
                        this.UpdateLabel(
                            shortCutUsageId,
                            KeyboardColorType.Black,
                            keyboardLayoutType);
                    }
                }
                else
                {
                    // Ids below 0x100, and ids listed in deviceUsageId at any size, are drawn as
                    // they are, with no shortcut circle and no tooltip; 0x04 stays 0x04.
                    shortCutUsageId = modifiedUsageId;
                    this.IsShortCut = false;

                    if (this.currentKeyboardColorType == KeyboardColorType.Black)
                    {
                        this.UpdateLabel(
                            modifiedUsageId,
                            KeyboardColorType.White,
                            keyboardLayoutType);
                        this.ShortCutCircleImage.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.UpdateLabel(
                            modifiedUsageId,
                            KeyboardColorType.Black,
                            keyboardLayoutType);
                        this.ShortCutCircleImage.Visibility = Visibility.Hidden;
                    }
                    // Clears any tooltip left from an earlier shortcut assignment on this key.
                    this.ToolTip = null;
                }

                // Show shortcut icon and key tooltip when modifing key map.
                if (modifiedUsageId >= 0x100 && !ConstDefinition.deviceUsageId.Contains(modifiedUsageId))
                {
                    // Repeats the shortcut test above, so the circle and tooltip appear exactly
                    // when the label was drawn from the low byte.
                    this.ShortCutCircleImage.Visibility = Visibility.Visible;

                    // The tooltip starts with ShortCutTooltipResult for the full id. Key text from
                    // the layout table, looked up by the low byte held in shortCutUsageId, is
                    // appended to it.
                    string currentResult = ToolUtility.ShortCutTooltipResult(modifiedUsageId);

                    // The style is loaded from the application's ToolTipStyle.xaml resource on
                    // each call; the as cast gives null if that entry is not a Style.
                    ResourceDictionary rd = new ResourceDictionary();
                    rd.Source = new Uri("pack://application:,,,/Styles/ToolTipStyle.xaml", UriKind.RelativeOrAbsolute);
                    Style style = rd["ToolTipStyle"] as Style;

                    // The tooltip layout is read through the view model's keyboard data, not
                    // through the keyboardData argument used for the label.
                    if (viewModel.keyboardLibrary.GetKeyboardLayoutType(viewModel.keyboardData.TypeNumber) == KeyboardLayoutType.English)
                    {
                        // There are three outcomes. The prefix plus key text when the low byte has
                        // an English entry; the prefix alone when there is no entry but the prefix
                        // is not empty; otherwise no tooltip.
                        if (ConstDefinition.EnglishShortCutKeyTip.ContainsKey(shortCutUsageId))
                        {
                            this.ToolTip = new ToolTip()
                            {
                                Style = style,
                                Content = $"{currentResult}" + ConstDefinition.EnglishShortCutKeyTip[shortCutUsageId]
                            };
                        }
                        else if (!string.IsNullOrEmpty(currentResult))
                        {
                            this.ToolTip = new ToolTip()
                            {
                                Style = style,
                                Content = $"{currentResult}"
                            };
                        }
                        else
                        {
                            this.ToolTip = null;
                        }
                    }
                    else
                    {
                        // The Japanese table serves every layout other than English, with the same
                        // three outcomes.
                        if (ConstDefinition.JapaneseShortCutKeyTip.ContainsKey(shortCutUsageId))
                        {
                            this.ToolTip = new ToolTip()
                            {
                                Style = style,
                                Content = $"{currentResult}" + ConstDefinition.JapaneseShortCutKeyTip[shortCutUsageId]
                            };
                        }
                        else if (!string.IsNullOrEmpty(currentResult))
                        {
                            this.ToolTip = new ToolTip()
                            {
                                Style = style,
                                Content = $"{currentResult}"
                            };
                        }
                        else
                        {
                            this.ToolTip = null;
                        }
                    }
                }
            }
            else // Back to the default state of the key
            {
                // Here the key matches its default. isModified is cleared and all eight modified
                // backgrounds in both color sets are hidden, so the reset listener will not bring
                // one back.
                this.isModified = false;
                this.BackgroundForModified.Visibility = Visibility.Hidden;
                this.BackgroundForMouseModified.Visibility = Visibility.Hidden;
                this.BackgroundForSlideModified.Visibility = Visibility.Hidden;
                this.EnterBackgroundForModified.Visibility = Visibility.Hidden;

                this.BackgroundForModified_Snow.Visibility = Visibility.Hidden;
                this.BackgroundForMouseModified_Snow.Visibility = Visibility.Hidden;
                this.BackgroundForSlideModified_Snow.Visibility = Visibility.Hidden;
                this.EnterBackgroundForModified_Snow.Visibility = Visibility.Hidden;
                // Convert modified keys.
                if (modifiedUsageId >= 0x100 && !ConstDefinition.deviceUsageId.Contains(modifiedUsageId))
                {
                    // An unmodified key can still hold a shortcut id when the default itself is
                    // one. Its label uses the low byte but the keyboard's own color type rather
                    // than the contrasting one.
                    this.IsShortCut = true;

                    // For example, a default id of 0x0305 gives 0x0305 % 0x100 = 0x05 as the label
                    // id.
                    shortCutUsageId = modifiedUsageId % 0x100;
                    this.UpdateLabel(
                        shortCutUsageId,
                        this.currentKeyboardColorType,
                        keyboardLayoutType);
                }
                else
                {
                    shortCutUsageId = modifiedUsageId;
                    this.IsShortCut = false;

                    // Unmodified labels use the keyboard's own color type, the same color the
                    // click handler uses when it redraws.
                    this.UpdateLabel(
                        modifiedUsageId,
                        this.currentKeyboardColorType,
                        keyboardLayoutType);
                    this.ShortCutCircleImage.Visibility = Visibility.Hidden;
                    this.ToolTip = null;
                }

                // Show shortcut icon and key tooltip when modifing key map.
                if (modifiedUsageId >= 0x100 && !ConstDefinition.deviceUsageId.Contains(modifiedUsageId))
                {
                    // The shortcut circle also marks a shortcut that is part of the default
                    // keymap.
                    this.ShortCutCircleImage.Visibility = Visibility.Visible;

                    string currentResult = ToolUtility.ShortCutTooltipResult(modifiedUsageId);

                    ResourceDictionary rd = new ResourceDictionary();
                    rd.Source = new Uri("pack://application:,,,/Styles/ToolTipStyle.xaml", UriKind.RelativeOrAbsolute);
                    Style style = rd["ToolTipStyle"] as Style;

                    // In this branch a missing table entry removes the tooltip; unlike the
                    // modified branch, the prefix is never shown on its own.
                    if (viewModel.keyboardLibrary.GetKeyboardLayoutType(viewModel.keyboardData.TypeNumber) == KeyboardLayoutType.English)
                    {
                        if (ConstDefinition.EnglishShortCutKeyTip.ContainsKey(shortCutUsageId))
                        {
                            this.ToolTip = new ToolTip()
                            {
                                Style = style,
                                Content = $"{currentResult}" + ConstDefinition.EnglishShortCutKeyTip[shortCutUsageId]
                            };
                        }
                        else
                        {
                            this.ToolTip = null;
                        }
                    }
                    else
                    {
                        if (ConstDefinition.JapaneseShortCutKeyTip.ContainsKey(shortCutUsageId))
                        {
                            this.ToolTip = new ToolTip()
                            {
                                Style = style,
                                Content = $"{currentResult}" + ConstDefinition.JapaneseShortCutKeyTip[shortCutUsageId]
                            };
                        }
                        else
                        {
                            this.ToolTip = null;
                        }
                    }
                }
            }

            // Set the Visibility of this instance to the default state.
            this.EnterMaskForOver.Visibility = Visibility.Hidden;
            // After any Update, every hover overlay in both color sets is hidden, so the key shows
            // no hover until the next mouse or drag enter, even if the pointer is already over it.
            this.MaskForOver.Visibility = Visibility.Hidden;
            this.MaskForMouseOver.Visibility = Visibility.Hidden;
            this.MaskForSlideOver.Visibility = Visibility.Hidden;
            this.MaskForModifiedAndOver.Visibility = Visibility.Hidden;
            this.MaskForMouseModifiedAndOver.Visibility = Visibility.Hidden;
            this.MaskForSlideModifiedAndOver.Visibility = Visibility.Hidden;
            this.EnterMaskModifiedForOver.Visibility = Visibility.Hidden;

            this.EnterMaskForOver_Snow.Visibility = Visibility.Hidden;
            this.MaskForOver_Snow.Visibility = Visibility.Hidden;
            this.MaskForMouseOver_Snow.Visibility = Visibility.Hidden;
            this.MaskForSlideOver_Snow.Visibility = Visibility.Hidden;
            this.MaskForModifiedAndOver_Snow.Visibility = Visibility.Hidden;
            this.MaskForMouseModifiedAndOver_Snow.Visibility = Visibility.Hidden;
            this.MaskForSlideModifiedAndOver_Snow.Visibility = Visibility.Hidden;
            this.EnterMaskModifiedForOver_Snow.Visibility = Visibility.Hidden;

            // These fields are written last and are read later by UpdateByMouseEnter and by the
            // click and drop messages, so nothing earlier in this method sees the new mode.
            this.currentFnMode = fnMode;
            // The Normal-mode id is stored whatever fnMode is, because the hover suppression
            // checks compare each Fn mode against the key's Normal assignment.
            currentNormalUsageId = ProfilekeymapData.Normal[this.KeyNumber];
            currentKeyNumber = this.KeyNumber;
            currentTypeNumber = keyboardData.TypeNumber;
            // A copy of the dip switch array is kept, so later changes to the keyboard data's
            // array do not change what IsSpecialKey receives during hover.
            currentDipSwitch = (bool[])keyboardData.DipSwitch.Clone();
        }

        /// <summary>
        /// Processing for "UpdateVirtualKeyboardEvent".
        /// </summary>
        /// <param name="entity">Update virtual keyboard event entity</param>
        private void UpdateVirtualKeyboardEventListener(
            UpdateVirtualKeyboardEventEntity entity)
        {
            // Caches per-keyboard values from the event's type number. The color type stored here
            // decides, in every handler that draws, whether the unsuffixed or the _Snow elements
            // are used; until this event arrives it holds its default value.
            this.currentKeyboardLayoutType = viewModel.keyboardLibrary.GetKeyboardLayoutType(entity.keyboardData.TypeNumber);
            this.currentKeyboardColorType = viewModel.keyboardLibrary.GetKeyboardColor(entity.keyboardData.TypeNumber);
            this.currentKeyboardSeries = viewModel.keyboardLibrary.GetKeyboardSeries(entity.keyboardData.TypeNumber);
            this.currentKeyboardData = entity.keyboardData;
            this.messageWindowGenerator = viewModel.messageWindowGenerator;
        }
        #endregion
    }
}
