/*
 * Shows eight virtual keys in eight wrap panels, each paired with a slide animation control, plus
 * four gesture pad checkboxes, and keeps them in step with keyboard data published through the
 * view model's Prism event aggregator. A virtual keyboard update event stores the keyboard's
 * color, layout, series, keyboard data and profile keymap. It then builds the keys on first use
 * through InitializeKeyboard, redraws them with UpdateKeyboard and publishes a slide animation
 * event. Fn key click events flip the stored Fn mode and redraw the same keys, and gesture pad
 * events set the four checkboxes. The static UpdateStyle styles those checkboxes from
 * IsChangeable, and mouse enter and leave on a panel start and stop its animation.
 */
using PelreNor.Events;
using PelreNor.Events.Click;
using PelreNor.Models;
using PelreNor.Models.Definitions;
using PelreNor.ViewModels;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelreNor.Views
{
    /// <summary>
    /// Interaction logic for SlideAndTapKey.xaml
    /// </summary>
    public partial class SlideAndTapKey : UserControl
    {
        /// <summary>
        /// The is changeable property.
        /// </summary>
        public static readonly DependencyProperty IsChangeableProperty =
            DependencyProperty.Register(nameof(IsChangeable), typeof(bool),
                typeof(SlideAndTapKey), new FrameworkPropertyMetadata(default(bool), OnValuePropertyChanged));

        /// <summary>
        /// The view model.
        /// </summary>
        private SlideAndTapKeyViewModel viewModel;

        /// <summary>
        /// The slide and tap key.
        /// </summary>
        private static SlideAndTapKey slideAndTapKey;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is changeable.
        /// </summary>
        /// <value><c>true</c> if this instance is changeable; otherwise, <c>false</c>.</value>
        public bool IsChangeable
        {
            get { return (bool)GetValue(IsChangeableProperty); }
            set { SetValue(IsChangeableProperty, value); }
        }

        /// <summary>
        /// Called when [value property changed].
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnValuePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            slideAndTapKey = (SlideAndTapKey)dependencyObject;
            // WPF calls this callback only when the effective value of IsChangeable changes. So
            // every such change restyles the checkboxes of the instance that changed, including
            // whether they accept clicks.
            UpdateStyle();
        }

        /// <summary>
        /// The current fn mode.
        /// </summary>
        private FnMode currentFnMode;

        /// <summary>
        /// The current keyboard layout type.
        /// </summary>
        private KeyboardLayoutType currentKeyboardLayoutType;

        /// <summary>
        /// The current keyboard color type.
        /// </summary>
        private KeyboardColorType currentKeyboardColorType;
        
        /// <summary>
        /// The current keyboard series.
        /// </summary>
        private KeyboardSeries currentKeyboardSeries;

        /// <summary>
        /// The current keyboard data.
        /// </summary>
        private KeyboardData currentKeyboardData;

        /// <summary>
        /// The current profile keymap data.
        /// </summary>
        private ProfileData currentProfileKeymapData;

        /// <summary>
        /// The wrap panels.
        /// </summary>
        private WrapPanel[] wrapPanels;

        /// <summary>
        /// A value indicating whether this instance is initialized.
        /// </summary>
        private bool isInitialized;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SlideAndTapKey" /> class.
        /// </summary>
        public SlideAndTapKey()
        {
            InitializeComponent();
            // UpdateStyle is static and works only through this field, which a change of
            // IsChangeable points at the changed instance.
            slideAndTapKey = this;
            // At this point IsChangeable still has its registered default of false, so the
            // checkboxes start with the unchangeable style and ignore the mouse until the property
            // is set to true.
            UpdateStyle();

            // Event subscription happens only here, so the listeners below are wired only when a
            // data context is already present when the constructor runs.
            if (DataContext != null)
            {
                // The cast uses as, so viewModel ends up null when the data context is some other
                // type.
                viewModel = DataContext as SlideAndTapKeyViewModel;
                Subscribe();
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="SlideAndTapKey"/> class.
        /// </summary>
        ~SlideAndTapKey()
        {
            // Unsubscribe also checks for null on its own, so this test only skips the call.
            if (viewModel != null)
            {
                Unsubscribe();
            }
        }

        /// <summary>
        /// Updates the style.
        /// </summary>
        public static void UpdateStyle()
        {
            // Each call loads the checkbox and tooltip style dictionaries again from their pack
            // URIs. A missing key or a resource that is not a Style leaves the local variable
            // null, because the lookups use as.
            ResourceDictionary resources = new ResourceDictionary();
            resources.Source = new Uri("pack://application:,,,/Styles/CheckboxStyle.xaml", UriKind.RelativeOrAbsolute);
            Style changeableCheckboxStyle = resources["ChangeableCheckboxStyle"] as Style;
            Style unChangeableCheckboxStyle = resources["UnChangeableCheckboxStyle"] as Style;

            resources = new ResourceDictionary();
            resources.Source = new Uri("pack://application:,,,/Styles/ToolTipStyle.xaml", UriKind.RelativeOrAbsolute);
            Style toolTipStyle = resources["ToolTipStyle"] as Style;

            // Every call replaces the tooltips of all four checkboxes with new ToolTip objects
            // that share the same style and label text.
            slideAndTapKey.GesturePadSideLeftCheckBox.ToolTip = new ToolTip()
            {
                Style = toolTipStyle,
                Content = Properties.Resources.GesturePadAndPointingStickTap_Checkbox_ToolTip_Label
            };

            slideAndTapKey.GesturePadFrontLeftCheckBox.ToolTip = new ToolTip()
            {
                Style = toolTipStyle,
                Content = Properties.Resources.GesturePadAndPointingStickTap_Checkbox_ToolTip_Label
            };

            slideAndTapKey.GesturePadFrontRightCheckBox.ToolTip = new ToolTip()
            {
                Style = toolTipStyle,
                Content = Properties.Resources.GesturePadAndPointingStickTap_Checkbox_ToolTip_Label
            };

            slideAndTapKey.GesturePadSideRightCheckBox.ToolTip = new ToolTip()
            {
                Style = toolTipStyle,
                Content = Properties.Resources.GesturePadAndPointingStickTap_Checkbox_ToolTip_Label
            };

            // True gives all four checkboxes the changeable style and lets them receive hit tests,
            // so the user can toggle them. False swaps in the other style and turns hit testing
            // off, so clicks pass through and the checked state only changes from code, such as
            // UpdateGesturePadEventListener.
            if (slideAndTapKey.IsChangeable)
            {
                slideAndTapKey.GesturePadSideLeftCheckBox.Style = changeableCheckboxStyle;
                slideAndTapKey.GesturePadFrontLeftCheckBox.Style = changeableCheckboxStyle;
                slideAndTapKey.GesturePadFrontRightCheckBox.Style = changeableCheckboxStyle;
                slideAndTapKey.GesturePadSideRightCheckBox.Style = changeableCheckboxStyle;
                slideAndTapKey.GesturePadSideLeftCheckBox.IsHitTestVisible = true;
                slideAndTapKey.GesturePadFrontLeftCheckBox.IsHitTestVisible = true;
                slideAndTapKey.GesturePadFrontRightCheckBox.IsHitTestVisible = true;
                slideAndTapKey.GesturePadSideRightCheckBox.IsHitTestVisible = true;
            }
            else
            {
                slideAndTapKey.GesturePadSideLeftCheckBox.Style = unChangeableCheckboxStyle;
                slideAndTapKey.GesturePadFrontLeftCheckBox.Style = unChangeableCheckboxStyle;
                slideAndTapKey.GesturePadFrontRightCheckBox.Style = unChangeableCheckboxStyle;
                slideAndTapKey.GesturePadSideRightCheckBox.Style = unChangeableCheckboxStyle;
                slideAndTapKey.GesturePadSideLeftCheckBox.IsHitTestVisible = false;
                slideAndTapKey.GesturePadFrontLeftCheckBox.IsHitTestVisible = false;
                slideAndTapKey.GesturePadFrontRightCheckBox.IsHitTestVisible = false;
                slideAndTapKey.GesturePadSideRightCheckBox.IsHitTestVisible = false;
            }
        }

        /// <summary>
        /// Updates the keyboard.
        /// </summary>
        private void UpdateKeyboard()
        {
            // The bound of 8 matches the eight panels that PrepareSlideAndTapKey puts in
            // wrapPanels. That array is assigned only there, so this method needs
            // InitializeKeyboard to have run first.
            for (int i = 0; i < 8; i++)
            {
                // Panels may hold other children, so OfType limits the redraw to VirtualKey
                // instances. Each one is refreshed with the same stored keyboard data, profile
                // keymap and Fn mode.
                foreach (VirtualKey virtualKey in wrapPanels[i].Children.OfType<VirtualKey>())
                {
                    virtualKey.Update(currentKeyboardData, currentProfileKeymapData, currentFnMode);
                }
            }
        }

        /// <summary>
        /// Initializes the keyboard.
        /// </summary>
        /// <param name="isBootloaderRecoveryMode">A value indicating whether the keyboard is in bootloader recovery mode.</param>
        private void InitializeKeyboard(bool isBootloaderRecoveryMode)
        {
            // After the first build, later calls do nothing unless the keyboard is in bootloader
            // recovery mode. In that mode the visibility setup and PrepareSlideAndTapKey run
            // again.
            if (isInitialized && isBootloaderRecoveryMode == false)
            {
                return;
            }

            isInitialized = true;
            SlideContent1.Visibility = Visibility.Visible;
            SlideContent2.Visibility = Visibility.Visible;
            SlideContent3.Visibility = Visibility.Visible;
            SlideContent4.Visibility = Visibility.Visible;

            // Only the Black color type shows the black images; every other value falls to the
            // else branch and shows the snow images. The color must be stored before this call,
            // which UpdateVirtualKeyboardEventListener does.
            if (currentKeyboardColorType == KeyboardColorType.Black)
            {
                SlideBlack.Visibility = Visibility.Visible;
                SideLeftBlack.Visibility = Visibility.Visible;
                FrontLeftBlack.Visibility = Visibility.Visible;
                FrontRightBlack.Visibility = Visibility.Visible;
                SideRightBlack.Visibility = Visibility.Visible;

                SlideSnow.Visibility = Visibility.Hidden;
                SideLeftSnow.Visibility = Visibility.Hidden;
                FrontLeftSnow.Visibility = Visibility.Hidden;
                FrontRightSnow.Visibility = Visibility.Hidden;
                SideRightSnow.Visibility = Visibility.Hidden;
            }
            else
            {
                SlideBlack.Visibility = Visibility.Hidden;
                SideLeftBlack.Visibility = Visibility.Hidden;
                FrontLeftBlack.Visibility = Visibility.Hidden;
                FrontRightBlack.Visibility = Visibility.Hidden;
                SideRightBlack.Visibility = Visibility.Hidden;

                SlideSnow.Visibility = Visibility.Visible;
                SideLeftSnow.Visibility = Visibility.Visible;
                FrontLeftSnow.Visibility = Visibility.Visible;
                FrontRightSnow.Visibility = Visibility.Visible;
                SideRightSnow.Visibility = Visibility.Visible;
            }

            PrepareSlideAndTapKey();
        }

        /// <summary>
        /// Prepares the slide and tap key.
        /// </summary>
        private void PrepareSlideAndTapKey()
        {
            // Maps a key number to the amount added to it before it is placed, so the eight keys
            // are not all consecutive. Starting at 0x56, the loop places 0x56 and 0x57. At 0x58 it
            // adds 13 and places 0x65 and 0x66; at 0x67 it adds 5 and places 0x6C and 0x6D; at
            // 0x6E it adds 6 and places 0x74 and 0x75.
            Dictionary<int, int> specialMagnificationDictionary = new Dictionary<int, int>()
            {
                {0x58, 13},
                {0x67, 5},
                {0x6e, 6},
            };

            int keyNumber = 0x56;
            // The order of this array decides which key number lands in which panel, and
            // UpdateKeyboard walks the same array.
            wrapPanels = new WrapPanel[] { WrapPanel3, WrapPanel4, WrapPanel7, WrapPanel8, WrapPanel11, WrapPanel12, WrapPanel15, WrapPanel16 };

            for (int i = 0; i < 8; i++)
            {
                // The dictionary is checked once per step and the result is not looked up again. A
                // jump that landed on another dictionary key would therefore not be applied a
                // second time.
                if (specialMagnificationDictionary.ContainsKey(keyNumber))
                {
                    keyNumber += specialMagnificationDictionary[keyNumber];
                }

                // The resource manager creates the key for this number from the panel's current
                // children.
                VirtualKey virtualKey = viewModel.resourceManager.GetVirtualKey(keyNumber, wrapPanels[i].Children);

                // Thickness is a struct, so Margin returns a copy. The copy is edited to clear the
                // left and bottom margins and then assigned back; the top and right values stay as
                // they were.
                Thickness margin = virtualKey.ShortCutCircleImage.Margin;
                margin.Left = 0;
                margin.Bottom = 0;
                virtualKey.ShortCutCircleImage.Margin = margin;

                virtualKey.Width = 91;
                virtualKey.Height = 38;
                virtualKey.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                virtualKey.KeyTextStackPanel.VerticalAlignment = VerticalAlignment.Bottom;
                // KeyNumber is set to the adjusted number, so the key later redraws the entry that
                // UpdateKeyboard looks up for it.
                virtualKey.KeyNumber = keyNumber;
                wrapPanels[i].Children.Add(virtualKey);
                // Advancing after each placement is what makes consecutive panels get consecutive
                // numbers between jumps.
                keyNumber++;
            }
        }

        /// <summary>
        /// Subscribes this instance.
        /// </summary>
        private void Subscribe()
        {
            // ThreadOption.UIThread makes Prism run each listener on the UI thread, which the
            // listeners need because they change WPF controls directly.
            viewModel.eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Subscribe(UpdateVirtualKeyboardEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Subscribe(ClickVirtualFnKeyEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<ClickVirtualFn2KeyEvent>().Subscribe(ClickVirtualFn2KeyEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<ClickVirtualFn3KeyEvent>().Subscribe(ClickVirtualFn3KeyEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<UpdateGesturePadEvent>().Subscribe(UpdateGesturePadEventListener, ThreadOption.UIThread);
        }

        /// <summary>
        /// Unsubscribes this instance.
        /// </summary>
        private void Unsubscribe()
        {
            if (viewModel == null)
            {
                return;
            }

            // Each call passes the same method that Subscribe registered, so the matching
            // subscription is removed from each of the five events.
            viewModel.eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Unsubscribe(UpdateVirtualKeyboardEventListener);
            viewModel.eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Unsubscribe(ClickVirtualFnKeyEventListener);
            viewModel.eventAggregator.GetEvent<ClickVirtualFn2KeyEvent>().Unsubscribe(ClickVirtualFn2KeyEventListener);
            viewModel.eventAggregator.GetEvent<ClickVirtualFn3KeyEvent>().Unsubscribe(ClickVirtualFn3KeyEventListener);
            viewModel.eventAggregator.GetEvent<UpdateGesturePadEvent>().Unsubscribe(UpdateGesturePadEventListener);
        }

        /// <summary>
        /// Handles <see cref="ClickVirtualFnKeyEvent"/> events.
        /// </summary>
        /// <param name="entity">Arguments for event processing.</param>
        private void ClickVirtualFnKeyEventListener(ClickVirtualFnKeyEventEntity entity)
        {
            // Each Fn key event passes its own constant, together with the current mode and the
            // view model's FnkeyNo, to ToolUtility.ReverseFnMode. The result replaces the stored
            // mode, and the keys are then redrawn with it.
            currentFnMode = ToolUtility.ReverseFnMode(0x5101, currentFnMode, viewModel.propertyData.FnkeyNo);
            UpdateKeyboard();
        }

        /// <summary>
        /// Handles <see cref="ClickVirtualFn2KeyEvent"/> events.
        /// </summary>
        /// <param name="entity">Arguments for event processing.</param>
        private void ClickVirtualFn2KeyEventListener(ClickVirtualFn2KeyEventEntity entity)
        {
            currentFnMode = ToolUtility.ReverseFnMode(0x5102, currentFnMode, viewModel.propertyData.FnkeyNo);
            UpdateKeyboard();
        }

        /// <summary>
        /// Handles <see cref="ClickVirtualFn3KeyEvent"/> events.
        /// </summary>
        /// <param name="entity">Arguments for event processing.</param>
        private void ClickVirtualFn3KeyEventListener(ClickVirtualFn3KeyEventEntity entity)
        {
            currentFnMode = ToolUtility.ReverseFnMode(0x5103, currentFnMode, viewModel.propertyData.FnkeyNo);
            UpdateKeyboard();
        }

        /// <summary>
        /// Update touch pad button events.
        /// </summary>
        /// <param name="entity">Arguments for event processing.</param>
        private void UpdateGesturePadEventListener(UpdateGesturePadEventEntity entity)
        {
            // Every instance shares the view model's aggregator, so an instance acts only on
            // events aimed at its own Name.
            if (entity.TargetName != Name)
            {
                return;
            }

            // The status must hold exactly four entries, one per checkbox; any other count is
            // ignored and leaves the checkboxes as they are.
            if (entity.Status.Count() != 4)
            {
                return;
            }

            // Entries map in order to side left, front left, front right and side right. For
            // example, true, false, false, true checks the two side boxes and clears the two front
            // boxes.
            if (entity.Status[0] == true)
            {
                GesturePadSideLeftCheckBox.IsChecked = true;
            }
            else
            {
                GesturePadSideLeftCheckBox.IsChecked = false;
            }

            if (entity.Status[1] == true)
            {
                GesturePadFrontLeftCheckBox.IsChecked = true;
            }
            else
            {
                GesturePadFrontLeftCheckBox.IsChecked = false;
            }

            if (entity.Status[2] == true)
            {
                GesturePadFrontRightCheckBox.IsChecked = true;
            }
            else
            {
                GesturePadFrontRightCheckBox.IsChecked = false;
            }

            if (entity.Status[3] == true)
            {
                GesturePadSideRightCheckBox.IsChecked = true;
            }
            else
            {
                GesturePadSideRightCheckBox.IsChecked = false;
            }
        }

        /// <summary>
        /// Updates the slide animation event listener.
        /// </summary>
        /// <param name="entity">The entity.</param>
        private void UpdateSlideAnimationEventListener(UpdateSlideAnimationEventEntity entity)
        {
            // Only the stored color type is refreshed here; InitializeKeyboard reads it the next
            // time it builds the panels.
            currentKeyboardColorType = viewModel.keyboardLibrary.GetKeyboardColor(entity.keyboardData.TypeNumber);
        }

        /// <summary>
        /// Mouses the enter command.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void MouseEnterCommand(object sender, MouseEventArgs e)
        {
            // The handler goes on only when the event source is exactly a WrapPanel, because
            // GetType is compared rather than tested with is.
            if (e.Source.GetType() != typeof(WrapPanel))
            {
                return;
            }

            // The sender's panel name chooses which slide animation to start. Any other name, or a
            // sender that is not a WrapPanel, falls through to default and starts nothing.
            switch ((sender as WrapPanel)?.Name)
            {
                case nameof(WrapPanel3):
                    SlashSlideFromLeftToRight3.SlashSlideRightToLeftUp();
                    break;
                case nameof(WrapPanel4):
                    SlashSlideFromRightToLeft4.SlashSlideLeftToRightDown();
                    break;
                case nameof(WrapPanel7):
                    StraightSlideFromLeftToRight7.StraightSlideRightToLeft();
                    break;
                case nameof(WrapPanel8):
                    StraightSlideFromRightToLeft8.StraightSlideLeftToRight();
                    break;
                case nameof(WrapPanel11):
                    StraightSlideFromLeftToRight11.StraightSlideRightToLeft();
                    break;
                case nameof(WrapPanel12):
                    StraightSlideFromRightToLeft12.StraightSlideLeftToRight();
                    break;
                case nameof(WrapPanel15):
                    SlashSlideFromLeftToRight15.SlashSlideLeftToRightUp();
                    break;
                case nameof(WrapPanel16):
                    SlashSlideFromRightToLeft16.SlashSlideRightToLeftDown();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Mouses the leave command.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void MouseLeaveCommand(object sender, MouseEventArgs e)
        {
            // This filter matches MouseEnterCommand, so a leave is handled in exactly the cases
            // where an enter was.
            if (e.Source.GetType() != typeof(WrapPanel))
            {
                return;
            }

            // Each case stops the same animation that MouseEnterCommand starts for that panel, so
            // a new panel must be added to both switches.
            switch ((sender as WrapPanel)?.Name)
            {
                case nameof(WrapPanel3):
                    SlashSlideFromLeftToRight3.StopSlashSlideRightToLeftUp();
                    break;
                case nameof(WrapPanel4):
                    SlashSlideFromRightToLeft4.StopSlashSlideLeftToRightDown();
                    break;
                case nameof(WrapPanel7):
                    StraightSlideFromLeftToRight7.StopStraightSlideRightToLeft();
                    break;
                case nameof(WrapPanel8):
                    StraightSlideFromRightToLeft8.StopStraightSlideLeftToRight();
                    break;
                case nameof(WrapPanel11):
                    StraightSlideFromLeftToRight11.StopStraightSlideRightToLeft();
                    break;
                case nameof(WrapPanel12):
                    StraightSlideFromRightToLeft12.StopStraightSlideLeftToRight();
                    break;
                case nameof(WrapPanel15):
                    SlashSlideFromLeftToRight15.StopSlashSlideLeftToRightUp();
                    break;
                case nameof(WrapPanel16):
                    SlashSlideFromRightToLeft16.StopSlashSlideRightToLeftDown();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles <see cref="UpdateVirtualKeyboardEvent"/> events.
        /// </summary>
        /// <param name="entity">Arguments for event processing.</param>
        private void UpdateVirtualKeyboardEventListener(UpdateVirtualKeyboardEventEntity entity)
        {
            // Layout, color and series are all derived from the keyboard's type number through the
            // view model's keyboard library.
            currentKeyboardLayoutType = viewModel.keyboardLibrary.GetKeyboardLayoutType(entity.keyboardData.TypeNumber);
            currentKeyboardColorType = viewModel.keyboardLibrary.GetKeyboardColor(entity.keyboardData.TypeNumber);
            currentKeyboardSeries = viewModel.keyboardLibrary.GetKeyboardSeries(entity.keyboardData.TypeNumber);
            currentProfileKeymapData = entity.profilekeymapData;
            currentKeyboardData = entity.keyboardData;
            // This runs after the fields above are set, because InitializeKeyboard reads the color
            // type and UpdateKeyboard reads the keyboard data, keymap and Fn mode.
            InitializeKeyboard(entity.isBootloaderRecoveryMode);
            UpdateKeyboard();

            // Once the keys are built and redrawn, the new keyboard data is published to
            // UpdateSlideAnimationEvent subscribers.
            viewModel.eventAggregator.GetEvent<UpdateSlideAnimationEvent>().Publish(new UpdateSlideAnimationEventEntity(currentKeyboardData));
        }
    }
}
