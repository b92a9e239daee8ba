/*
 * Builds an on-screen keyboard in an English or Japanese template and keeps each key's display in
 * step with the keyboard data, the profile keymap and the Fn mode. An UpdateVirtualKeyboardEvent
 * records the layout and color, copies the profile into a cache, builds the layout on the first
 * call (or again in bootloader recovery mode), and then refreshes every key. Building walks six
 * WrapPanel rows, asking the view model's resource manager for a VirtualKey for each key number
 * and setting its size, margin, alignment and KeyNumber. The three Fn click events change the Fn
 * mode and refresh the keys without rebuilding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using System.Windows;
using PelreNor.Events;
using PelreNor.Models;
using PelreNor.Events.Click;
using System.Windows.Controls;
using PelreNor.Models.Definitions;
using PelreNor.ViewModels;

namespace PelreNor.Views
{
    public partial class VirtualKeyboard : UserControl
    {
        private VirtualKeyboardViewModel viewModel;
        /// <summary>
        /// Null until a Prepare method points it at the visible template's StackPanel;
        /// UpdateKeyboard casts each of its children to WrapPanel, so that StackPanel must hold
        /// only WrapPanels.
        /// </summary>
        private StackPanel rootGrid;
        private KeyboardLayoutType currentKeyboardLayoutType;
        private KeyboardColorType currentKeyboardColorType;
        private KeyboardSeries currentKeyboardSeries;
        private KeyboardData currentKeyboardData;
        /// <summary>
        /// Created once and refilled with CopyTo on every update, so all keys are always handed
        /// this same instance.
        /// </summary>
        private ProfileData currentProfileKeymapDataCache = new ProfileData();
        private FnMode currentFnMode;
        /// <summary>
        /// Set by the first InitializeKeyboard call so later updates reuse the rows already built.
        /// </summary>
        private bool isInitialized = false;

        public VirtualKeyboard()
        {
            InitializeComponent();

            if (DataContext != null)
            {
                viewModel = DataContext as VirtualKeyboardViewModel;
                Subscribe();
            }
        }

        ~VirtualKeyboard()
        {
            if (viewModel != null)
            {
                Unsubscribe();
            }
        }

        private void UpdateKeyboard()
        {
            // For the Japanese layout the named Enter control is refreshed on its own, before the
            // row keys.
            if (currentKeyboardLayoutType == KeyboardLayoutType.Japanese)
            {
                Enter.Update(currentKeyboardData, currentProfileKeymapDataCache, currentFnMode);
            }
            foreach (WrapPanel child in rootGrid.Children)
            {
                // OfType skips any child of a row that is not a VirtualKey.
                foreach (var virtualKey in child.Children.OfType<VirtualKey>())
                {
                    virtualKey.Update(currentKeyboardData, currentProfileKeymapDataCache, currentFnMode);
                }
            }
        }

        private void PrepareVirtualKeyForEnglish()
        {
            English.Visibility = Visibility.Visible;
            Japanese.Visibility = Visibility.Collapsed;
            if (currentKeyboardColorType == KeyboardColorType.Black)
            {
                EnglishBlack.Visibility = Visibility.Visible;
                EnglishSnow.Visibility = Visibility.Collapsed;
            }
            else
            {
                EnglishBlack.Visibility = Visibility.Collapsed;
                EnglishSnow.Visibility = Visibility.Visible;
            }
            rootGrid = (StackPanel)English.Children.OfType<StackPanel>().First();

            // Keys listed here get a custom width instead of the default 35; key 65, for example,
            // becomes 215 wide.
            var keyWidthDictionary = new Dictionary<int, int> { [15] = 53, [28] = 53, [29] = 53, [30] = 61, [44] = 81, [45] = 79, [58] = 63, [63] = 49, [65] = 215, [68] = 49, [79] = 53, [81] = 53 };
            // Its values are added to keyNumber when the walk reaches a listed number, skipping
            // that many numbers, and the number landed on is not checked again: 42 becomes 44 and
            // 70 becomes 79.
            var keyMarginRightDictionary = new Dictionary<int, int> { [42] = 2, [56] = 2, [60] = 2, [64] = 1, [66] = 2, [70] = 9 };
            var keyAlignmentCenterList = new List<int> { 65, 79, 81 };
            var keyAlignmentRightList = new List<int> { 28, 29, 44, 58, 68 };

            // Per-row key counts, 63 keys in all. Traced through the skips, row 1 gets 0–14, row 2
            // gets 15–27 plus one of 28 or 29, row 3 gets 30–41 and 44, row 4 gets 45–55, 58 and
            // 59, row 5 gets 62, 63, 65, 68 and 69, and row 6 gets 79, 80 and 81.
            var countKeyArray = new int[] { 15, 14, 13, 13, 5, 3 };
            var wrapPanelArray = new WrapPanel[] { WrapEnglish1, WrapEnglish2, WrapEnglish3, WrapEnglish4, WrapEnglish5, WrapEnglish6 };

            var keyNumber = 0x00;

            for (var i = 0x00; i < 6; i++)
            {
                for (var j = 0x00; j < countKeyArray[i]; j++)
                {
                    if (keyMarginRightDictionary.ContainsKey(keyNumber))
                    {
                        keyNumber += keyMarginRightDictionary[keyNumber];
                    }
                    // Exactly one of keys 28 and 29 is placed, chosen by viewModel.keyboardData's
                    // DipSwitch[4]. When it is set, 28 is skipped and 29 ends row 2; when it is
                    // clear, 28 ends row 2 and 29 is skipped at the start of row 3. Either way row
                    // 3 starts at 30.
                    if (keyNumber == 28 && viewModel.keyboardData.DipSwitch[4])
                    {
                        keyNumber++;
                    }
                    if (keyNumber == 29 && !viewModel.keyboardData.DipSwitch[4])
                    {
                        keyNumber++;
                    }
                    var virtualKey = viewModel.resourceManager.GetVirtualKey(keyNumber, wrapPanelArray[i].Children);
                    virtualKey.Width = virtualKey.Height = 35;

                    if (keyWidthDictionary.ContainsKey(keyNumber))
                    {
                        virtualKey.Width = keyWidthDictionary[keyNumber];
                    }
                    // Thickness is a struct, so the margin is edited as a copy and assigned back
                    // once all adjustments are made.
                    var margin = virtualKey.Margin;
                    margin.Right = 1;
                    if (keyNumber == ConstDefinition.KeyNumber_EnglishLayout_LeftAlt)
                    {
                        margin.Left = 60;
                    }
                    if (keyAlignmentCenterList.Contains(keyNumber))
                    {
                        virtualKey.KeyTextImageStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                    }
                    if (keyAlignmentRightList.Contains(keyNumber))
                    {
                        virtualKey.KeyTextImageStackPanel.HorizontalAlignment = HorizontalAlignment.Right;
                    }
                    // Key 79 opens the last row and is pushed right by a 170 left margin.
                    if (keyNumber == 79)
                    {
                        margin.Left = 170;
                    }
                    virtualKey.Margin = margin;
                    virtualKey.KeyNumber = keyNumber;
                    wrapPanelArray[i].Children.Add(virtualKey);
                    keyNumber++;
                }
            }
        }

        private void PrepareVirtualKeyForJapanese()
        {
            English.Visibility = Visibility.Collapsed;
            Japanese.Visibility = Visibility.Visible;
            if (currentKeyboardColorType == KeyboardColorType.Black)
            {
                JapaneseBlack.Visibility = Visibility.Visible;
                JapaneseSnow.Visibility = Visibility.Collapsed;
            }
            else
            {
                JapaneseBlack.Visibility = Visibility.Collapsed;
                JapaneseSnow.Visibility = Visibility.Visible;
            }
            rootGrid = (StackPanel)Japanese.Children.OfType<StackPanel>().First();

            var keyWidthDictionary = new Dictionary<int, int> { [15] = 51, [30] = 59, [45] = 71, [65] = 91, [79] = 53, [81] = 53 };
            var keyMarginRightDictionary = new Dictionary<int, int> { [70] = 9, [60] = 9 };
            // Added to keyNumber to skip numbers, as in the English walk: 28 becomes 30, 43
            // becomes 44, 59 becomes 60, 68 becomes 69 and 74 becomes 79.
            var keyNumberDictionary = new Dictionary<int, int> { [28] = 2, [43] = 1, [59] = 1, [68] = 1, [74] = 5 };
            var keyAlignmentCenterList = new List<int> { 65, 79, 81 };

            // Per-row key counts, 72 keys in all; after the 74 to 79 skip, row 6 gets 79, 80 and
            // 81.
            var countKeyArray = new int[] { 15, 13, 14, 14, 13, 3 };
            var wrapPanelArray = new WrapPanel[] { WrapJapanese1, WrapJapanese2, WrapJapanese3, WrapJapanese4, WrapJapanese5, WrapJapanese6 };

            var keyNumber = 0x00;

            for (var i = 0x00; i < 6; i++)
            {
                for (var j = 0x00; j < countKeyArray[i]; j++)
                {
                    if (keyNumberDictionary.ContainsKey(keyNumber))
                    {
                        keyNumber += keyNumberDictionary[keyNumber];
                    }
                    var virtualKey = viewModel.resourceManager.GetVirtualKey(keyNumber, wrapPanelArray[i].Children);

                    // The key fetched for the Enter number is not added to a row. Instead, its
                    // ShortCutCircleImage margin, changed to left 9 and bottom 2, is given to the
                    // named Enter control, whose text is aligned top-right. keyNumber still
                    // advances before continue, so the slot counts toward the row's total.
                    if (keyNumber == ConstDefinition.KeyNumber_JapaneseLayout_Enter)
                    {
                        var image = virtualKey.ShortCutCircleImage;
                        Thickness thickness = image.Margin;
                        thickness.Left = 9;
                        thickness.Bottom = 2;

                        Enter.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Right;
                        Enter.KeyTextStackPanel.VerticalAlignment = VerticalAlignment.Top;

                        Enter.ShortCutCircleImage.Margin = thickness;
                        keyNumber++;
                        continue;
                    }
                    virtualKey.Width = virtualKey.Height = 35;
                    if (keyWidthDictionary.ContainsKey(keyNumber))
                    {   
                        virtualKey.Width = keyWidthDictionary[keyNumber];
                    }
                    var margin = virtualKey.Margin;
                    margin.Right = 1;
                    // Unlike the English walk, this dictionary sets the actual right margin,
                    // giving keys 60 and 70 a margin of 9.
                    if (keyMarginRightDictionary.ContainsKey(keyNumber))
                    {
                        margin.Right = keyMarginRightDictionary[keyNumber];
                    }
                    virtualKey.Margin = margin;
                    if (keyAlignmentCenterList.Contains(keyNumber))
                    {
                        virtualKey.KeyTextImageStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                        virtualKey.KeyTextImageStackPanel.VerticalAlignment = VerticalAlignment.Center;                        
                    }
                    // Key 79's 170 left margin is set after the margin was already assigned, so it
                    // takes effect through the assignment in the last branch below.
                    if (keyNumber == 79)
                    {
                        margin.Left = 170;
                    }
                    // Key 13 is labelled KeyNumber 29, and when DipSwitch[4] is set, key 14 is
                    // labelled 13. Both keep the margin they came with, since only the last branch
                    // assigns the edited margin.
                    if (keyNumber == 13)
                    {
                        virtualKey.KeyNumber = 29;
                        wrapPanelArray[0].Children.Add(virtualKey);
                    }
                    else if (keyNumber == 14 && viewModel.keyboardData.DipSwitch[4])
                    {
                        virtualKey.KeyNumber = 13;
                        wrapPanelArray[i].Children.Add(virtualKey);
                    }
                    else
                    {
                        virtualKey.Margin = margin;
                        virtualKey.KeyNumber = keyNumber;
                        wrapPanelArray[i].Children.Add(virtualKey);
                    }
                    keyNumber++;
                }
            }
        }

        private void InitializeKeyboard(bool isBootloaderRecoveryMode)
        {
            // After the first build, later updates skip rebuilding unless the bootloader recovery
            // flag is set; a layout type other than English or Japanese builds nothing.
            if (isInitialized && !isBootloaderRecoveryMode)
            {
                return;
            }
            isInitialized = true;
            if (currentKeyboardLayoutType == KeyboardLayoutType.English)
            {
                PrepareVirtualKeyForEnglish();
            }
            else if (currentKeyboardLayoutType == KeyboardLayoutType.Japanese)
            {
                PrepareVirtualKeyForJapanese();
            }
        }

        private void Subscribe()
        {
            // Listeners run on the UI thread because they create and modify controls.
            viewModel.eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Subscribe(UpdateVirtualKeyboardEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Subscribe(ClickVirtualFnKeyEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<ClickVirtualFn2KeyEvent>().Subscribe(ClickVirtualFn2KeyEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<ClickVirtualFn3KeyEvent>().Subscribe(ClickVirtualFn3KeyEventListener, ThreadOption.UIThread);
        }

        private void Unsubscribe()
        {
            viewModel.eventAggregator.GetEvent<UpdateVirtualKeyboardEvent>().Unsubscribe(UpdateVirtualKeyboardEventListener);
            viewModel.eventAggregator.GetEvent<ClickVirtualFnKeyEvent>().Unsubscribe(ClickVirtualFnKeyEventListener);
            viewModel.eventAggregator.GetEvent<ClickVirtualFn2KeyEvent>().Unsubscribe(ClickVirtualFn2KeyEventListener);
            viewModel.eventAggregator.GetEvent<ClickVirtualFn3KeyEvent>().Unsubscribe(ClickVirtualFn3KeyEventListener);
        }

        private void ClickVirtualFnKeyEventListener(ClickVirtualFnKeyEventEntity entity)
        {
            // Each Fn listener passes its own code, the current mode and the property data's
            // FnkeyNo to ReverseFnMode, stores the result, and redraws the keys without rebuilding
            // them.
            this.currentFnMode = ToolUtility.ReverseFnMode(0x5101, currentFnMode, viewModel.propertyData.FnkeyNo);
            UpdateKeyboard();
        }

        private void ClickVirtualFn2KeyEventListener(ClickVirtualFn2KeyEventEntity entity)
        {
            this.currentFnMode = ToolUtility.ReverseFnMode(0x5102, currentFnMode, viewModel.propertyData.FnkeyNo);
            UpdateKeyboard();
        }

        private void ClickVirtualFn3KeyEventListener(ClickVirtualFn3KeyEventEntity entity)
        {
            this.currentFnMode = ToolUtility.ReverseFnMode(0x5103, currentFnMode, viewModel.propertyData.FnkeyNo);
            UpdateKeyboard();
        }

        private void UpdateVirtualKeyboardEventListener(UpdateVirtualKeyboardEventEntity entity)
        {
            // Layout and color must be set before InitializeKeyboard because the Prepare methods
            // branch on them.
            this.currentKeyboardLayoutType = viewModel.keyboardLibrary.GetKeyboardLayoutType(entity.keyboardData.TypeNumber);
            this.currentKeyboardColorType = viewModel.keyboardLibrary.GetKeyboardColor(entity.keyboardData.TypeNumber);
            this.currentKeyboardSeries = viewModel.keyboardLibrary.GetKeyboardSeries(entity.keyboardData.TypeNumber);

            // The profile and keyboard data are stored before building and updating, since
            // UpdateKeyboard passes them to every key.
            entity.profilekeymapData.CopyTo(currentProfileKeymapDataCache);
            this.currentKeyboardData = entity.keyboardData;

            this.InitializeKeyboard(entity.isBootloaderRecoveryMode);
            this.UpdateKeyboard();
        }
    }
}
