/*
 * Builds the code-behind of a keymap editing page. Once the view model is found as the
 * DataContext, it fills WrapPanels with AssignKey controls for either an English or a Japanese
 * layout, chosen from the keyboard type number. Each layout is built in a fixed order: first the
 * main keyboard rows, then the sorted, shortcut and device key groups. Every key control comes
 * from the view model's resource manager by a number, and its key number or usage ID is then set.
 * Mouse handlers pair a left press on a control outside the excluded types with the following
 * release to return the view model to its normal state. The remaining handlers forward
 * pointing-stick hover to the view model and swallow key presses while the processing overlay's
 * grid is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using PelreNor.Models;
using PelreNor.Properties;
using PelreNor.ViewModels;

namespace PelreNor.Views
{
    public partial class KeymapPage : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Taken from DataContext in the constructor and read by every handler below. It stays
        /// unset if the DataContext is not a KeymapPageViewModel at construction time.
        /// </summary>
        private KeymapPageViewModel viewModel;
        /// <summary>
        /// Set by a left-button press that passes the type filter in
        /// PreviewMouseLeftButtonDownCommand and cleared by the next release, which is the only
        /// path that calls ChangeToNormalState.
        /// </summary>
        private bool isMouseDownOther;
        /// <summary>
        /// Guards InitializeAssignKeyboard so the panels are filled at most once per page instance.
        /// </summary>
        private bool isInitializedKeyboard;

        public KeymapPage()
        {
            InitializeComponent();
            // The processing overlay starts visible, with its ProcessingKeyboard part hidden.
            Processing.Visibility = System.Windows.Visibility.Visible;
            Processing.ProcessingKeyboard.Visibility = Visibility.Hidden;

            // The DIP switch view starts by showing its cover image rather than the dialog image.
            KeymapDipSwitch.CoverImage.Visibility = Visibility.Visible;
            KeymapDipSwitch.ForDialogImage.Visibility = Visibility.Hidden;
            // DataContext is read only here, right after InitializeComponent. The keys are built
            // only if it is already a KeymapPageViewModel at this point, and a later DataContext
            // change is not picked up.
            if (DataContext is KeymapPageViewModel)
            {
                viewModel = DataContext as KeymapPageViewModel;
                InitializeAssignKeyboard();
            }
        }

        /// <summary>
        /// Decides whether a left press counts as a click on other UI. Types are compared with
        /// GetType() equality, so subclasses of the excluded types are not excluded. A
        /// SlideAndTapKey press with any WrapPanel ancestor is ignored outright. For an excluded
        /// type, the right-modifier flag may be cleared and the handler returns unmarked. The
        /// exception is an Image named ArrowDown or ArrowUp, which falls through and is marked like
        /// any other control.
        /// </summary>
        private void PreviewMouseLeftButtonDownCommand(object sender, MouseButtonEventArgs e)
        {
            Type[] ExcludeSourceType =
            {
                typeof(AssignKey),
                typeof(VirtualKeyboard),
                typeof(ToggleButton),
                typeof(RadioButton),
                typeof(Image),
                typeof(TextBlock)
            };

            if (e.Source.GetType() == typeof(SlideAndTapKey))
            {
                DependencyObject dependencyObject = e.OriginalSource as DependencyObject;
                VTHelper vtHelper = new VTHelper();
                // Walks up from the element actually hit rather than from e.Source. Finding any
                // WrapPanel ancestor leaves the press unmarked.
                WrapPanel wrapPanel = vtHelper.GetParentObject<WrapPanel>(dependencyObject);
                if (wrapPanel != null)
                {
                    return;
                }
            }

            // At most one entry can equal the exact source type, so the loop either returns on
            // that match or runs to its end.
            foreach (Type t in ExcludeSourceType)
            {
                if (e.Source.GetType() != t)
                {
                    continue;
                }

                {
                    // IsRightModifierKey is cleared only when none of the four modifier selections
                    // is active. Otherwise it keeps its value.
                    if (viewModel.ShiftIsSelected == false && viewModel.CtrlIsSelected == false &&
                        viewModel.AltIsSelected == false && viewModel.GUIIsSelected == false)
                    {
                        viewModel.IsRightModifierKey = false;
                    }

                    if (e.Source.GetType() == typeof(Image))
                    {
                        if (e.Source is Image imageElement)
                        {
                            // The two arrow images continue the loop instead of returning. No
                            // later entry matches Image, so control reaches the logging below and
                            // the press is marked.
                            if (imageElement.Name == "ArrowDown" ||
                                imageElement.Name == "ArrowUp")
                            {
                                continue;
                            }

                            // Any other Image, and every other excluded type below, ends the
                            // handler with isMouseDownOther left untouched.
                            return;
                        }
                    }

                    return;
                }
            }

            viewModel.logger.Debug("Clicked Type is " + e.Source.GetType().FullName);

            // Reached only by presses not filtered above. The matching release then calls
            // ChangeToNormalState.
            isMouseDownOther = true;
        }

        /// <summary>
        /// Acts only when the preceding press was marked. Clearing the flag first means one press
        /// yields at most one ChangeToNormalState call, and a release without a marked press does
        /// nothing.
        /// </summary>
        private void PreviewMouseLeftButtonUpCommand(object sender, MouseButtonEventArgs e)
        {
            if (isMouseDownOther == false)
            {
                return;
            }

            isMouseDownOther = false;

            viewModel.ChangeToNormalState();
        }

        /// <summary>
        /// Places one AssignKey per entry of the device usage ID list, putting row i into the i-th
        /// device panel. keyNumber keeps counting across rows, so the resource manager is asked for
        /// 455 plus the running count. With rows of 3 and 2 entries, the first row asks for 455 to
        /// 457 and the second for 458 and 459. The list must not have more rows than the two
        /// panels.
        /// </summary>
        private void PrepareAssignKeyForDeviceEnglish()
        {
            int[][] deviceUsageIdList = viewModel.keyboardLibrary.GetDeviceUsageIdList();
            WrapPanel[] wrapPanels =
                { WrapEnglishDeviceKeyboard1, WrapEnglishDeviceKeyboard2 };
            int keyNumber = 0;
            int keyIndex = 455;
            for (int i = 0; i < deviceUsageIdList.Count(); i++)
            {
                for (int j = 0; j < deviceUsageIdList[i].Count(); j++)
                {
                    AssignKey ak = viewModel.resourceManager.GetAssignKey(keyNumber + keyIndex,
                        wrapPanels[i].Children);
                    // Each device key is a 34 by 34 square with a 2 unit right gap. The other
                    // margin sides keep the control's current values.
                    ak.Width = 34;
                    ak.Height = 34;
                    System.Windows.Thickness margin = ak.Margin;
                    margin.Right = 2;
                    ak.Margin = margin;
                    ak.KeyTextaImageStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                    // The usage ID comes from the list, while the number passed to GetAssignKey
                    // depends only on the key's position.
                    ak.UsageId = deviceUsageIdList[i][j];

                    wrapPanels[i].Children.Add(ak);

                    {
                        keyNumber++;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the English shortcut panels. An eight-row list uses all eight panels and sets the
        /// view model margins of panels 6 and 7 to bottom 2 and bottom 8. Any other row count uses
        /// the first seven panels with those two bottom margins swapped, so such a list must then
        /// have at most seven rows.
        /// </summary>
        private void PrepareAssignKeyForShortCutKeyboardEnglish()
        {
            int[][] shortCutUsageIdList = viewModel.keyboardLibrary.GetShortCutEnglishUsageIdList();
            WrapPanel[] wrapPanels=null;
            if (shortCutUsageIdList.Length == 8)
            {
                wrapPanels = new WrapPanel[]
                    {
                        WrapEnglishShortCutKeyboard1, WrapEnglishShortCutKeyboard2, WrapEnglishShortCutKeyboard3, WrapEnglishShortCutKeyboard4,
                        WrapEnglishShortCutKeyboard5, WrapEnglishShortCutKeyboard6, WrapEnglishShortCutKeyboard7,WrapEnglishShortCutKeyboard8
                    };
                viewModel.WrapEnglishShortCutKeyboard6Margin = new System.Windows.Thickness(0, 0, 0, 2);
                viewModel.WrapEnglishShortCutKeyboard7Margin = new System.Windows.Thickness(0, 0, 0, 8);
            }
            else
            {
                wrapPanels = new WrapPanel[]
                {
                    WrapEnglishShortCutKeyboard1, WrapEnglishShortCutKeyboard2, WrapEnglishShortCutKeyboard3, WrapEnglishShortCutKeyboard4,
                    WrapEnglishShortCutKeyboard5, WrapEnglishShortCutKeyboard6, WrapEnglishShortCutKeyboard7
                };
                viewModel.WrapEnglishShortCutKeyboard6Margin = new System.Windows.Thickness(0, 0, 0, 8);
                viewModel.WrapEnglishShortCutKeyboard7Margin = new System.Windows.Thickness(0, 0, 0, 2);
            }

            // Numbering works as in the device fill, but it starts at 300 and each key is flagged
            // IsShortCut.
            int keyNumber = 0;
            int keyIndex = 300;
            for (int i = 0; i < shortCutUsageIdList.Count(); i++)
            {
                for (int j = 0; j < shortCutUsageIdList[i].Count(); j++)
                {
                    AssignKey ak = viewModel.resourceManager.GetAssignKey(keyNumber + keyIndex,
                        wrapPanels[i].Children);
                    ak.Width = ak.Height = 34;
                    System.Windows.Thickness margin = ak.Margin;
                    margin.Right = 2;
                    ak.Margin = margin;
                    ak.IsShortCut = true;
                    ak.KeyTextaImageStackPanel.HorizontalAlignment = HorizontalAlignment.Center;

                    {
                        ak.UsageId = shortCutUsageIdList[i][j];
                        wrapPanels[i].Children.Add(ak);
                        keyNumber++;
                    }
                }
            }
        }

        /// <summary>
        /// Lays out the main English keyboard over 71 slots, with keyWidth giving the slot count of
        /// each of the seven panels. i is the number passed to GetAssignKey and walks upward across
        /// all panels. specialIndex, the DIP switch checks and the i++ at the end of each slot
        /// decide which numbers get a control, and the tables set per-key width, alignment and
        /// margins.
        /// </summary>
        private void PrepareAssignKeyForKeyboardEnglish()
        {
            // Keys listed here get this width instead of the default 34, while their height stays
            // 34.
            Dictionary<int, int> specialWidthKey = new Dictionary<int, int>()
            {
                [15] = 52,
                [28] = 52,
                [29] = 52,
                [30] = 60,
                [44] = 80,
                [45] = 78,
                [58] = 62,
                [63] = 48,
                [65] = 214,
                [68] = 48,
                [79] = 52,
                [81] = 52,
                [86] = 60,
                [87] = 60,
                [101] = 60,
                [102] = 60,
                [108] = 60,
                [109] = 60,
                [116] = 60,
                [117] = 60
            };
            // When i reaches a key listed here, it jumps forward by the value. For example, 42
            // jumps 2 to 44, so 42 and 43 are never placed. The jump is applied once per slot, and
            // no landing number is itself a key here, so jumps never chain.
            Dictionary<int, int> specialIndex = new Dictionary<int, int>()
            {
                [42] = 2,
                [56] = 2,
                [60] = 2,
                [64] = 1,
                [66] = 2,
                [70] = 9,
                [82] = 4,
                [88] = 13,
                [103] = 5,
                [110] = 6
            };
            // Keys whose label stack panel is right aligned.
            List<int> rContainsKeyIndex = new List<int>();
            rContainsKeyIndex.Add(28);
            rContainsKeyIndex.Add(29);
            rContainsKeyIndex.Add(44);
            rContainsKeyIndex.Add(58);
            rContainsKeyIndex.Add(68);
            // Keys that get a 15 unit left margin.
            List<int> leftMarginIndex = new List<int>();
            leftMarginIndex.Add(101);
            leftMarginIndex.Add(108);
            leftMarginIndex.Add(116);
            // Per-panel slot counts used as the inner loop bound, not key widths. They sum to 71.
            int[] keyWidth = { 15, 14, 13, 13, 5, 3, 8 };
            WrapPanel[] wrapPanels =
            {
                WrapEnglishKeyboard1, WrapEnglishKeyboard2, WrapEnglishKeyboard3, WrapEnglishKeyboard4,
                WrapEnglishKeyboard5, WrapEnglishKeyboardMouseKey, WrapEnglishKeyboardSlide1
            };
            int i = 0;
            for (int k = 0; k < 7; k++)
            {
                for (int j = 0; j < keyWidth[k]; j++)
                {
                    // Gaps are skipped before the DIP switch checks run.
                    if (specialIndex.ContainsKey(i))
                    {
                        i += specialIndex[i];
                    }

                    // Row two covers numbers 15 to 28, so this is its last slot, and exactly one
                    // of keys 28 and 29 takes it. With DIP switch 4 on, 28 moves to 29 and the
                    // next slot starts at 30. With it off, 28 is placed, and the next slot starts
                    // at 29 and the check below moves it on to 30.
                    if (i == 28 && viewModel.keyboardData.DipSwitch[4])
                    {
                        i++;
                    }

                    if (i == 29 && !viewModel.keyboardData.DipSwitch[4])
                    {
                        i++;
                    }

                    // The panel's Children collection is passed along with the number.
                    AssignKey ak = viewModel.resourceManager.GetAssignKey(i, wrapPanels[k].Children);
                    ak.Width = ak.Height = 34;
                    if (specialWidthKey.ContainsKey(i))
                    {
                        ak.Width = specialWidthKey[i];
                    }

                    if (rContainsKeyIndex.Contains(i))
                    {
                        ak.KeyTextStackPanel.HorizontalAlignment = HorizontalAlignment.Right;
                    }

                    var margin = ak.Margin;
                    margin.Right = 2;
                    if (leftMarginIndex.Contains(i))
                    {
                        margin.Left = 15;
                    }

                    // The left Alt margin of 60 is applied after the list check, so it overrides
                    // the 15 if both match.
                    if (i == ConstDefinition.KeyNumber_EnglishLayout_LeftAlt)
                    {
                        margin.Left = 60;
                    }

                    // Keys in the last two panels get their text-and-image content centered both
                    // ways.
                    if (k >= 5)
                    {
                        ak.KeyTextaImageStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                        ak.KeyTextaImageStackPanel.VerticalAlignment = VerticalAlignment.Center;
                    }

                    ak.Margin = margin;
                    ak.KeyNumber = i;

                    // The controls fetched for 116 and 117 are given each other's key numbers, so
                    // each slot reports the other key.
                    if (i == 116)
                    {
                        ak.KeyNumber = 117;
                    }

                    if (i == 117)
                    {
                        ak.KeyNumber = 116;
                    }

                    wrapPanels[k].Children.Add(ak);
                    i++;
                }
            }
        }

        /// <summary>
        /// Uses the same row-by-row placement as the device fill, starting from 125 over at most
        /// eight sorted panels.
        /// </summary>
        private void PrepareAssignKeyForSortedEnglish()
        {
            int[][] sortedUsageIdList = viewModel.keyboardLibrary.GetSortedEnglishUsageIdList();
            WrapPanel[] wrapPanels =
            {
                WrapEnglishSorted1, WrapEnglishSorted2, WrapEnglishSorted3, WrapEnglishSorted4,
                WrapEnglishSorted5, WrapEnglishSorted6, WrapEnglishSorted7, WrapEnglishSorted8
            };
            int keyNumber = 0;
            int keyIndex = 125;
            for (int i = 0; i < sortedUsageIdList.Count(); i++)
            {
                for (int j = 0; j < sortedUsageIdList[i].Count(); j++)
                {
                    AssignKey ak = viewModel.resourceManager.GetAssignKey(keyNumber + keyIndex,
                        wrapPanels[i].Children);
                    ak.Width = ak.Height = 34;
                    System.Windows.Thickness margin = ak.Margin;
                    margin.Right = 2;
                    ak.Margin = margin;

                    ak.KeyTextaImageStackPanel.HorizontalAlignment = HorizontalAlignment.Center;

                    {
                        ak.UsageId = sortedUsageIdList[i][j];
                        wrapPanels[i].Children.Add(ak);
                        keyNumber++;
                    }
                }
            }
        }

        /// <summary>
        /// Fixed order: main keyboard first, then the sorted, shortcut and device groups.
        /// </summary>
        private void PrepareAssignKeyForEnglish()
        {
            PrepareAssignKeyForKeyboardEnglish();
            PrepareAssignKeyForSortedEnglish();
            PrepareAssignKeyForShortCutKeyboardEnglish();
            PrepareAssignKeyForDeviceEnglish();
        }

        private void PrepareBackgroundColor(KeyboardColorType currentkeyboardColorType)
        {
            switch (currentkeyboardColorType)
            {
                case KeyboardColorType.Black:
                    {
                        break;
                    }
                case KeyboardColorType.White:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Same as the English device fill, but the keys go into the two Japanese device panels.
        /// </summary>
        private void PrepareAssignKeyForDeviceJapanese()
        {
            int[][] deviceUsageIdList = viewModel.keyboardLibrary.GetDeviceUsageIdList();
            WrapPanel[] wrapPanels =
                { WrapJapaneseDeviceKeyboard1, WrapJapaneseDeviceKeyboard2 };
            int keyNumber = 0;
            int keyIndex = 455;
            for (int i = 0; i < deviceUsageIdList.Count(); i++)
            {
                for (int j = 0; j < deviceUsageIdList[i].Count(); j++)
                {
                    AssignKey ak = viewModel.resourceManager.GetAssignKey(keyNumber + keyIndex,
                        wrapPanels[i].Children);
                    ak.Width = 34;
                    ak.Height = 34;
                    System.Windows.Thickness margin = ak.Margin;
                    margin.Right = 2;
                    ak.Margin = margin;
                    ak.KeyTextaImageStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                    ak.UsageId = deviceUsageIdList[i][j];

                    wrapPanels[i].Children.Add(ak);

                    {
                        keyNumber++;
                    }
                }
            }
        }

        /// <summary>
        /// Japanese shortcut keys always use eight panels, so the list must have at most eight
        /// rows. Unlike the English fill, no panel margins are changed here. Numbering starts at
        /// 300 and keys are flagged IsShortCut.
        /// </summary>
        private void PrepareAssignKeyForShortCutKeyboardJapanese()
        {
            int[][] shortCutUsageIdList = viewModel.keyboardLibrary.GetShortCutJapaneseUsageIdList();
            WrapPanel[] wrapPanels =
            {
                WrapJapaneseShortCutKeyboard1, WrapJapaneseShortCutKeyboard2, WrapJapaneseShortCutKeyboard3,
                WrapJapaneseShortCutKeyboard4,
                WrapJapaneseShortCutKeyboard5, WrapJapaneseShortCutKeyboard6, WrapJapaneseShortCutKeyboard7,
                WrapJapaneseShortCutKeyboard8
            };
            int keyNumber = 0;
            int keyIndex = 300;
            for (int i = 0; i < shortCutUsageIdList.Count(); i++)
            {
                for (int j = 0; j < shortCutUsageIdList[i].Count(); j++)
                {
                    AssignKey ak = viewModel.resourceManager.GetAssignKey(keyNumber + keyIndex,
                        wrapPanels[i].Children);
                    ak.Width = ak.Height = 34;
                    System.Windows.Thickness margin = ak.Margin;
                    margin.Right = 2;
                    ak.Margin = margin;
                    ak.IsShortCut = true;
                    ak.KeyTextaImageStackPanel.HorizontalAlignment = HorizontalAlignment.Center;

                    {
                        ak.UsageId = shortCutUsageIdList[i][j];
                        wrapPanels[i].Children.Add(ak);
                        keyNumber++;
                    }
                }
            }
        }

        /// <summary>
        /// Lays out the main Japanese keyboard over 80 slots counted by keyWidth. Besides the gap
        /// jumps and size tables, three slots are special. The Enter number places no control and
        /// instead adjusts the page's own Enter element. Number 13 places a control that reports
        /// key number 29. Number 14 places a control that reports 13 when DIP switch 4 is on.
        /// </summary>
        private void PrepareAssignKeyForKeyboardJapanese()
        {
            Dictionary<int, int> specialWidthKey = new Dictionary<int, int>()
            {
                [15] = 50,
                [30] = 58,
                [45] = 70,
                [65] = 90,
                [79] = 52,
                [81] = 52,
                [86] = 60,
                [87] = 60,
                [101] = 60,
                [102] = 60,
                [108] = 60,
                [109] = 60,
                [116] = 60,
                [117] = 60
            };
            Dictionary<int, int> specialIndex = new Dictionary<int, int>()
            {
                [28] = 2,
                [43] = 1,
                [59] = 1,
                [68] = 1,
                [74] = 5,
                [82] = 4,
                [88] = 13,
                [103] = 5,
                [110] = 6
            };
            // Right margins that replace the default 2 for these keys.
            Dictionary<int, int> rMarginKey = new Dictionary<int, int>()
            {
                [60] = 10,
                [70] = 10
            };
            List<int> leftMarginIndex = new List<int>();
            leftMarginIndex.Add(101);
            leftMarginIndex.Add(108);
            leftMarginIndex.Add(116);
            int[] keyWidth = { 15, 13, 14, 14, 13, 3, 8 };
            WrapPanel[] wrapPanels =
            {
                WrapJapaneseKeyboard1, WrapJapaneseKeyboard2, WrapJapaneseKeyboard3, WrapJapaneseKeyboard4,
                WrapJapaneseKeyboard5, WrapJapaneseKeyboardMouseKey, WrapJapaneseKeyboardSlide1
            };
            int i = 0;
            for (int k = 0; k < 7; k++)
            {
                for (int j = 0; j < keyWidth[k]; j++)
                {
                    if (specialIndex.ContainsKey(i))
                    {
                        i += specialIndex[i];
                    }

                    // The Enter slot still counts toward its panel's keyWidth total. i advances by
                    // one here because the i++ at the end belongs only to the else branch.
                    if (i == ConstDefinition.KeyNumber_JapaneseLayout_Enter)
                    {
                        var margin = Enter.KeyTextImage.Margin;
                        margin.Left = 11;
                        margin.Right = 0;
                        Enter.KeyTextImage.Margin = margin;
                        Enter.KeyTextStackPanel.VerticalAlignment = VerticalAlignment.Top;
                        i += 1;
                    }
                    else
                    {
                        // The control is fetched for 13 but always reports key number 29.
                        if (i == 13)
                        {
                            AssignKey ak =
                                viewModel.resourceManager.GetAssignKey(i, wrapPanels[k].Children);
                            ak.Width = ak.Height = 34;
                            var margin = ak.Margin;
                            margin.Right = 2;
                            ak.Margin = margin;
                            ak.KeyNumber = 29;
                            wrapPanels[k].Children.Add(ak);
                        }
                        else if (i == 14 &&
                                 viewModel.keyboardData.DipSwitch[4])
                        {
                            // With DIP switch 4 on, the control for 14 reports 13. With it off, 14
                            // falls to the general branch and keeps its own number.
                            AssignKey ak =
                                viewModel.resourceManager.GetAssignKey(i, wrapPanels[k].Children);
                            ak.Width = ak.Height = 34;
                            var margin = ak.Margin;
                            margin.Right = 2;
                            ak.Margin = margin;
                            ak.KeyNumber = 13;
                            wrapPanels[k].Children.Add(ak);
                        }
                        else
                        {
                            AssignKey ak =
                                viewModel.resourceManager.GetAssignKey(i, wrapPanels[k].Children);
                            ak.Width = ak.Height = 34;
                            if (specialWidthKey.ContainsKey(i))
                            {
                                ak.Width = specialWidthKey[i];
                            }

                            var margin = ak.Margin;
                            margin.Right = 2;

                            if (leftMarginIndex.Contains(i))
                            {
                                margin.Left = 15;
                            }

                            if (k >= 5)
                            {
                                ak.KeyTextaImageStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
                                ak.KeyTextaImageStackPanel.VerticalAlignment = VerticalAlignment.Center;
                            }

                            // Applied after the default, so keys 60 and 70 end up with a right
                            // margin of 10.
                            if (rMarginKey.ContainsKey(i))
                            {
                                margin.Right = rMarginKey[i];
                            }

                            ak.Margin = margin;
                            ak.KeyNumber = i;

                            // As in the English layout, 116 and 117 swap their reported key
                            // numbers.
                            if (i == 116)
                            {
                                ak.KeyNumber = 117;
                            }

                            if (i == 117)
                            {
                                ak.KeyNumber = 116;
                            }

                            wrapPanels[k].Children.Add(ak);
                        }

                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same placement as the English sorted fill, but reads the Japanese sorted list
        /// into the eight Japanese sorted panels.
        /// </summary>
        private void PrepareAssignKeyForSortedJapanese()
        {
            int[][] sortedUsageIdList = viewModel.keyboardLibrary.GetSortedJapaneseUsageIdList();
            WrapPanel[] wrapPanels =
            {
                WrapJapaneseSorted1, WrapJapaneseSorted2, WrapJapaneseSorted3, WrapJapaneseSorted4,
                WrapJapaneseSorted5, WrapJapaneseSorted6, WrapJapaneseSorted7, WrapJapaneseSorted8
            };
            int keyNumber = 0;
            int keyIndex = 125;
            for (int i = 0; i < sortedUsageIdList.Count(); i++)
            {
                for (int j = 0; j < sortedUsageIdList[i].Count(); j++)
                {
                    AssignKey ak = viewModel.resourceManager.GetAssignKey(keyNumber + keyIndex,
                        wrapPanels[i].Children);
                    ak.Width = ak.Height = 34;
                    System.Windows.Thickness margin = ak.Margin;
                    margin.Right = 2;
                    ak.Margin = margin;

                    ak.KeyTextaImageStackPanel.HorizontalAlignment = HorizontalAlignment.Center;

                    {
                        ak.UsageId = sortedUsageIdList[i][j];
                        wrapPanels[i].Children.Add(ak);
                        keyNumber++;
                    }
                }
            }
        }

        /// <summary>
        /// Same order as the English fill: main keyboard first, then sorted, shortcut and device
        /// groups.
        /// </summary>
        private void PrepareAssignKeyForJapanese()
        {
            PrepareAssignKeyForKeyboardJapanese();
            PrepareAssignKeyForSortedJapanese();
            PrepareAssignKeyForShortCutKeyboardJapanese();
            PrepareAssignKeyForDeviceJapanese();
        }

        /// <summary>
        /// The flag is set before any building, so a second call returns at once. Both the color
        /// type and the layout type come from the keyboard's type number. Only English shows the
        /// English panel, and every other layout type is built as Japanese.
        /// </summary>
        private void InitializeAssignKeyboard()
        {
            if (isInitializedKeyboard)
            {
                return;
            }
            else
            {
                isInitializedKeyboard = true;
            }

            KeyboardColorType currentKeyboardColorType = viewModel.keyboardLibrary.GetKeyboardColor(viewModel.keyboardData.TypeNumber);
           KeyboardLayoutType layoutType = viewModel.keyboardLibrary.GetKeyboardLayoutType(viewModel.keyboardData.TypeNumber);
            if (layoutType == KeyboardLayoutType.English)
            {
                English.Visibility = Visibility.Visible;
                Japanese.Visibility = Visibility.Collapsed;
                PrepareBackgroundColor(currentKeyboardColorType);
                PrepareAssignKeyForEnglish();
            }
            else
            {
                English.Visibility = Visibility.Collapsed;
                Japanese.Visibility = Visibility.Visible;
                PrepareBackgroundColor(currentKeyboardColorType);
                PrepareAssignKeyForJapanese();
            }
        }

        /// <summary>
        /// Marks SelectionChanged handled only when its source is exactly a TabItem, which stops it
        /// from routing further up.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source.GetType() == typeof(TabItem))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Hovering the pointing-stick tap shows its line through the view model, and leaving hides
        /// it again.
        /// </summary>
        private void PointingStickTap_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            viewModel.ShowPointingStickLineCommand();
        }

        private void PointingStickTap_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            viewModel.HidePointingStickLineCommand();
        }

        /// <summary>
        /// PreviewKeyDown tunnels down before child controls see the key. Setting Handled while the
        /// processing overlay's RootGrid is visible keeps key presses from reaching the page's
        /// controls.
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Processing.RootGrid.Visibility == Visibility.Visible)
            {
                e.Handled = true;
            }
        }
    }
}
