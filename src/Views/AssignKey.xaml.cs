/*
 * Renders one key of a keymap editor as a WPF control. On each update event it copies the default
 * keymap profile chosen by the view model's profile number and reads the usage id at its KeyNumber
 * for the current Fn mode. It then refreshes the key image, tooltip, frame shapes and the NaiImage
 * marker. The keyboard color, read when subscribing, picks between dark and light visuals. Events
 * arrive through the view model's event aggregator, so the view model must be the DataContext at
 * construction. Dragging the key shows a translucent adorner that follows the cursor and scrolls
 * the main window near its edges.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using PelreNor.Events;
using PelreNor.Events.KeymapPage;
using PelreNor.Models;
using PelreNor.Models.Definitions;
using PelreNor.ViewModels;
using Prism.Events;
using UserControl = System.Windows.Controls.UserControl;

namespace PelreNor.Views
{
    /// <summary>AssignKey.xaml の相互作用ロジック</summary>
    public partial class AssignKey : UserControl
    {
        /// <summary>
        /// The default of -1 means the control holds no key index, so Update leaves UsageId as it
        /// is and never indexes the profile arrays.
        /// </summary>
        public static readonly DependencyProperty KeyNumberProperty =
            DependencyProperty.Register(
                nameof( KeyNumber ), typeof( int ), typeof( AssignKey ),
                new FrameworkPropertyMetadata( -1 ) );
        /// <summary>
        /// The usage id shown on the key; Update overwrites it from the profile when KeyNumber is 0
        /// or more, and click events carry it.
        /// </summary>
        public static readonly DependencyProperty UsageIdProperty =
            DependencyProperty.Register(
                nameof( UsageId ), typeof( int ), typeof( AssignKey ),
                new FrameworkPropertyMetadata( 0 ) );
        /// <summary>
        /// When true, Update, click highlighting and hover use the Enter-shaped frame and mask
        /// elements instead of the rectangular ones.
        /// </summary>
        public static readonly DependencyProperty IsEnterProperty =
            DependencyProperty.Register(
                nameof( IsEnter ), typeof( bool ), typeof( AssignKey ),
                new FrameworkPropertyMetadata( false ) );
        /// <summary>
        /// Passed to GetKeyImage; with usage id 0 it also makes the tooltip read "(AnyKey)".
        /// </summary>
        public static readonly DependencyProperty IsShortCutProperty =
            DependencyProperty.Register(
                nameof( IsShortCut ), typeof( bool ), typeof( AssignKey ),
                new FrameworkPropertyMetadata( false ) );
         
        public int KeyNumber
        {
            get { return (int)GetValue(KeyNumberProperty); }
            set { SetValue(KeyNumberProperty, value); } 
        }
        public int UsageId
        {
            get { return (int)GetValue(UsageIdProperty); }
            set { SetValue(UsageIdProperty, value); }
        }
        public bool IsEnter
        {
            get { return (bool)GetValue(IsEnterProperty); }
            set { SetValue(IsEnterProperty, value); }
        }
        public bool IsShortCut
        {
            get { return (bool)GetValue(IsShortCutProperty); }
            set { SetValue(IsShortCutProperty, value); }
        }
        
        /// <summary>
        /// A reused buffer: each Update copies one profile into it, so its contents come from the
        /// last copy that ran.
        /// </summary>
        private readonly ProfileData profileData = new ProfileData();
        /// <summary>
        /// Stays null when the DataContext was not an AssignKeyViewModel at construction; then
        /// Subscribe is not called and no aggregator events reach this control.
        /// </summary>
        AssignKeyViewModel viewModel;

        /// <summary>
        /// Defaults to Black until Subscribe reads the keyboard's color from the keyboard library.
        /// </summary>
        KeyboardColorType CurrentkeyboardColorType = KeyboardColorType.Black;

        public AssignKey()
        {
            InitializeComponent();
            
            // The DataContext must already be set when the constructor runs; a view model assigned
            // later is not picked up here.
            if (DataContext is AssignKeyViewModel)
            {
                viewModel = DataContext as AssignKeyViewModel;
                Subscribe();
            }
        }
         
        /// <summary>
        /// Unsubscribes only when construction found a view model, which is the same condition
        /// under which Subscribe ran.
        /// </summary>
        ~AssignKey()
        {
            if (viewModel != null)
            {
                Unsubscribe();
            }
        }

        /// <summary>
        /// Starts at -1 so the first Update repaints the image for any usage id other than -1;
        /// after that, repaints happen only when the usage id changes.
        /// </summary>
        int previousUsageId = -1;

        /// <summary>
        /// Builds the hover tooltip from the description text for the usage id, sized by the
        /// control width; empty text removes the tooltip.
        /// </summary>
        private void UpdateTooltip(int usageId, KeyboardLayoutType keyboardLayoutType )
        {
            string s = viewModel.toolUtility.GetDescriptionForTooltip( usageId , keyboardLayoutType, this.Width);
            // A shortcut key with usage id 0 replaces whatever description was returned.
            if( usageId == 0 && IsShortCut == true)
            {
                s = "(AnyKey)";
            }
            // The style dictionary is loaded from the application resources on every call, and its
            // AssignKeyToolTipStyle entry is applied to both color variants.
            ResourceDictionary resource = new ResourceDictionary();
            resource.Source = new Uri("pack://application:,,,/Styles/ToolTipStyle.xaml");
            Style tooltipStyle = resource["AssignKeyToolTipStyle"] as Style;
            

            // White keyboards get a light gray tooltip (204,204,204) with dark text (51,51,51);
            // Black keyboards get dark gray (51,51,51) with white text. Any other color type, like
            // empty text, leaves no tooltip.
            if (s != "" && CurrentkeyboardColorType == (KeyboardColorType.White))
            {
                this.ToolTip = new ToolTip()
                {
                    Style = tooltipStyle,
                    Background = new SolidColorBrush(Color.FromRgb(204, 204, 204)),
                    Foreground = new SolidColorBrush(Color.FromRgb(51, 51, 51)),
                    Content = s
                };
            }
            else if( s != "" && CurrentkeyboardColorType == KeyboardColorType.Black)
            {
                this.ToolTip = new ToolTip()
                {
                    Style = tooltipStyle,
                    Background = new SolidColorBrush(Color.FromRgb(51, 51, 51)),
                    Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255)),
                    Content = s
                };

            }
            else
            {
                this.ToolTip = null;
            }

        }

        /// <summary>
        /// Refreshes this key for a profile and Fn mode. The usage id comes from the library's
        /// default keymap for the current keyboard type, dip switch and firmware. The image,
        /// tooltip, frames, NaiImage and margin are then updated. currentKeymapData is used only
        /// for the NaiImage check.
        /// </summary>
        private void Update(ProfileData currentKeymapData, FnMode currentFnMode)
        {
            ToolUtility toolUtility = new ToolUtility();

            KeyboardLayoutType keyboardLayoutType = viewModel.keyboardLibrary.GetKeyboardLayoutType(viewModel.keyboardData.TypeNumber);
            KeymapData keymapData = viewModel.keyboardLibrary.GetDefaultKeymapData(viewModel.keyboardData.TypeNumber, viewModel.keyboardData.DipSwitch, viewModel.keyboardData.FirmVersion, false);

            int profileNo = viewModel.propertyData.ProfileNo;
            // Profile numbers 0 to 3 select Profile1 to Profile4; any other number skips the copy,
            // and profileData keeps its previous contents.
            switch (profileNo)
            {
                case 0:
                    keymapData.Profile1.CopyTo(profileData);
                    break;
                case 1:
                    keymapData.Profile2.CopyTo(profileData);
                    break;
                case 2:
                    keymapData.Profile3.CopyTo(profileData);
                    break;
                case 3:
                    keymapData.Profile4.CopyTo(profileData);
                    break;
            }

            // A negative KeyNumber, such as the default -1, skips the lookup so UsageId keeps its
            // current value; a Fn mode outside the four cases does the same.
            if( 0 <= KeyNumber )
            {
                switch (currentFnMode)
                {
                    case FnMode.Normal:
                        UsageId = profileData.Normal[KeyNumber];
                        break;
                    case FnMode.WithFn1:
                        UsageId = profileData.WithFn1[KeyNumber];
                        break;
                    case FnMode.WithFn2:
                        UsageId = profileData.WithFn2[KeyNumber];
                        break;
                    case FnMode.WithFn3:
                        UsageId = profileData.WithFn3[KeyNumber];
                        break;
                    default:
                        break;
                }

            }


            // The image and tooltip are rebuilt only on change. For example, an Fn mode switch
            // that moves the key from usage 4 to usage 5 repaints, while an update with the same
            // usage id skips this block.
            if (previousUsageId != UsageId)
            {
                // The image is requested in the color opposite to the keyboard, so a White
                // keyboard gets Black key text and any other keyboard gets White.
                if (CurrentkeyboardColorType == KeyboardColorType.White)
                {
                    this.KeyTextImage.Source = viewModel.resourceManager.GetKeyImage(UsageId, KeyboardColorType.Black, keyboardLayoutType, this.Width, IsShortCut);
                }
                else
                {
                    this.KeyTextImage.Source = viewModel.resourceManager.GetKeyImage(UsageId, KeyboardColorType.White, keyboardLayoutType, this.Width, IsShortCut);
                }
                
                previousUsageId = UsageId;

                this.KeyTextImage.Height = 36;
                UpdateTooltip(UsageId, keyboardLayoutType);
            }


            // Exactly one of the four frames stays visible: the _Snow variants for White
            // keyboards, and the Enter variants when IsEnter is set. For example, a Black keyboard
            // with IsEnter shows only EnterFrame.
            if( CurrentkeyboardColorType == KeyboardColorType.White)
            {
                if (IsEnter == true)
                {
                    Frame.Visibility = Visibility.Hidden;
                    Frame_Snow.Visibility = Visibility.Hidden;
                    EnterFrame.Visibility = Visibility.Hidden;
                    EnterFrame_Snow.Visibility = Visibility.Visible;
                }
                else
                {
                    Frame.Visibility = Visibility.Hidden;
                    Frame_Snow.Visibility = Visibility.Visible;
                    EnterFrame.Visibility = Visibility.Hidden;
                    EnterFrame_Snow.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                if (IsEnter == true)
                {
                    Frame.Visibility = Visibility.Hidden;
                    Frame_Snow.Visibility = Visibility.Hidden;
                    EnterFrame.Visibility = Visibility.Visible;
                    EnterFrame_Snow.Visibility = Visibility.Hidden;
                }
                else
                {
                    Frame.Visibility = Visibility.Visible;
                    Frame_Snow.Visibility = Visibility.Hidden;
                    EnterFrame.Visibility = Visibility.Hidden;
                    EnterFrame_Snow.Visibility = Visibility.Hidden;
                }
            }
     

            // NaiImage is hidden when currentKeymapData already contains this usage id and shown
            // otherwise.
            if (toolUtility.ContainsUsageId(currentKeymapData, UsageId))
            {
                NaiImage.Visibility = Visibility.Hidden;
            }
            else
            {
                NaiImage.Visibility = Visibility.Visible;
            }


            // Usage ids 229, 230 and 231 get a top margin of -1 on the key text panel; all others
            // get 3.
            if( UsageId == 229 || UsageId == 230 || UsageId == 231 )
            {
                Thickness thickness = new Thickness( 0, -1, 0, 0);
                KeyTextStackPanel.Margin = thickness;
            }
            else
            {
                Thickness thickness = new Thickness(0, 3, 0, 0);
                KeyTextStackPanel.Margin = thickness;
            }
        }

        /// <summary>
        /// Listens for click, update and page-state events, with the last two delivered on the UI
        /// thread, and reads the keyboard color that Update and UpdateTooltip depend on.
        /// </summary>
        private void Subscribe()
        {
            viewModel.eventAggregator.GetEvent<ClickAssignKeyEvent>().Subscribe(ClickAssignKeyEventListener);
            viewModel.eventAggregator.GetEvent<UpdateAssignKeyEvent>().Subscribe(UpdateAssignKeyEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<NotificateCurrentKeymapPageStateEvent>().Subscribe(NotificateCurrentKeymapPageStateEventListener, ThreadOption.UIThread);
            CurrentkeyboardColorType = viewModel.keyboardLibrary.GetKeyboardColor(viewModel.keyboardData.TypeNumber);
        }

        /// <summary>
        /// Removes the three subscriptions added by Subscribe, matched by the same handler
        /// delegates.
        /// </summary>
        private void Unsubscribe()
        {
            viewModel.eventAggregator.GetEvent<ClickAssignKeyEvent>().Unsubscribe(ClickAssignKeyEventListener);
            viewModel.eventAggregator.GetEvent<UpdateAssignKeyEvent>().Unsubscribe(UpdateAssignKeyEventListener);
            viewModel.eventAggregator.GetEvent<NotificateCurrentKeymapPageStateEvent>().Unsubscribe(NotificateCurrentKeymapPageStateEventListener);
        }


        /// <summary>
        /// Every subscribed key receives each click. Only the key named in the entity shows its
        /// clicked mask and the others hide theirs, so the selection highlight moves to the clicked
        /// key.
        /// </summary>
        private void ClickAssignKeyEventListener(ClickAssignKeyEventEntity entity)
        {
            if (entity.AssignKey != this)
            {
                if( IsEnter == true)
                {
                    EnterMaskForClicked.Visibility = Visibility.Hidden;
                }
                else
                {
                    MaskForClicked.Visibility = Visibility.Hidden;
                }
            } 
            else
            {
                if (IsEnter == true)
                {
                    EnterMaskForClicked.Visibility = Visibility.Visible;
                }
                else
                {
                    MaskForClicked.Visibility = Visibility.Visible;
                }
            }
        }
        private void UpdateAssignKeyEventListener(UpdateAssignKeyEventEntity entity)
        {
            Update(entity.ProfileKeymapData, entity.FnMode);
        }
 
        /// <summary>
        /// ClickedVirtualKey gives the hover outlines a thickness of 3; Normal and ClickedAssignKey
        /// set 0, which hides the outline even while the key is hovered. Other states leave it as
        /// it is.
        /// </summary>
        private void NotificateCurrentKeymapPageStateEventListener(NotificateCurrentKeymapPageStateEventEntity entity)
        {
            switch (entity.keymapPageState)
            {
                case KeymapPageState.ClickedVirtualKey:
                    MaskForOver.StrokeThickness = 3.0;
                    EnterMaskForOver.StrokeThickness = 3.0;
                    break;

                case KeymapPageState.Normal:
                case KeymapPageState.ClickedAssignKey:
                    MaskForOver.StrokeThickness = 0.0;
                    EnterMaskForOver.StrokeThickness = 0.0;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Created when a drag starts and cleared after DoDragDrop returns; null otherwise.
        /// </summary>
        AssignKey.DragAdorner dragAdorner;

        /// <summary>
        /// The mouse position relative to this control at press time, used as the reference for the
        /// drag threshold.
        /// </summary>
        Point originPoint;

        /// <summary>
        /// Set on press and cleared on release or after a drag, so a release that ends a drag does
        /// not publish a click.
        /// </summary>
        bool isLeftButtonDown;

        /// <summary>
        /// The sender of the last press; the adorner's grab point and the cursor position are
        /// measured against it.
        /// </summary>
        IInputElement draggedAssignKey;



        /// <summary>
        /// Adorner drawn over the active window's content that shows a translucent copy of the key;
        /// its offsets are set from the cursor so the copy follows it during the drag.
        /// </summary>
        private class DragAdorner : Adorner
        {
            protected UIElement child;
            protected double XCenter;
            protected double YCenter;
            private bool isSetDesiredTransform = false;

            private double leftOffset;
            public double LeftOffset
            {
                get
                {
                    return leftOffset;
                }
                set
                {
                    // Stores the cursor X minus the grab point, so the grab point stays under the
                    // cursor. For example, grabbing at X 10 and moving to X 200 gives an offset of
                    // 190.
                    leftOffset = value - XCenter;
                    UpdatePosition();
                }
            }

            private double topOffset;
            public double TopOffset
            {
                get
                {
                    return topOffset;
                }
                set
                {
                    // Works like LeftOffset, but the grab point is shifted down by 35: grabbed at
                    // Y 5 with the cursor at Y 300 gives 300 - 40 = 260.
                    topOffset = value - YCenter;
                    UpdatePosition();
                }
            }

            public UIElement DeepCopy(UIElement element)
            {
                // 一回XAMLに直列化して、それを再度オブジェクトに直列復元する
                var xaml = XamlWriter.Save(element);
                var strReader = new System.IO.StringReader(xaml);
                var xmlReader = new XmlTextReader(strReader);

                var deepCopyObject = (UIElement)XamlReader.Load(xmlReader);
                return deepCopyObject;
            }

            /// <summary>
            /// The copied grid of the key serves only as an opacity mask, so the rectangle appears
            /// in the key's shape filled with white at alpha 0x4D. A baseElement that is not an
            /// AssignKey yields a copy of an empty grid.
            /// </summary>
            public DragAdorner(Window ownerWindow, UIElement baseElement,Point dragPosition,KeyboardColorType keyboardColorType) : base(ownerWindow.Content as UIElement)
            {
                XCenter = dragPosition.X;
                YCenter = dragPosition.Y + 35;

                var rectangle = new System.Windows.Shapes.Rectangle { };

                var assignKey = baseElement as AssignKey;
                Grid _grid = new Grid();
                Grid _grid_baseElement = new Grid();
               
                if (assignKey != null)
                {
                    _grid_baseElement = assignKey.Content as Grid;
                }
                _grid = DeepCopy( _grid_baseElement) as Grid;
                if (_grid != null)
                {
                    // Removes any effect from the copy before it is used as the mask.
                    _grid.Effect = null;
                }

                rectangle.Width = baseElement.RenderSize.Width;
                rectangle.Height = baseElement.RenderSize.Height;

                rectangle.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xFF, 0xFF, 0xFF));
                rectangle.RadiusX = 3;
                rectangle.RadiusY = 3;

                rectangle.OpacityMask = new VisualBrush(_grid);

                // Hidden until UpdatePosition runs after a layout pass has requested the
                // transform, so the copy never shows at the untranslated position.
                rectangle.Visibility = Visibility.Hidden;
                child = rectangle;
            }

            /// <summary>
            /// Adds the stored offsets on top of the layer's own transform; the flag records that a
            /// layout pass has asked for the transform.
            /// </summary>
            public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
            {
                this.isSetDesiredTransform = true;

                var result = new GeneralTransformGroup();
                result.Children.Add(base.GetDesiredTransform(transform));
                result.Children.Add(new TranslateTransform(this.leftOffset, this.topOffset));
                return result;
            }

            protected override Visual GetVisualChild(int index)
            {
                return child;
            }

            protected override int VisualChildrenCount
            {
                get { return 1; }
            }

            /// <summary>
            /// The layout size is the child's desired size; the child is arranged at the origin and
            /// moved only through the transform.
            /// </summary>
            protected override Size MeasureOverride(Size finalSize)
            {
                child.Measure(finalSize);
                return child.DesiredSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                child.Arrange(new Rect(child.DesiredSize));
                return finalSize;
            }

            /// <summary>
            /// Asks the adorner layer to lay out again, which picks up the new offsets; nothing
            /// happens before the adorner has been added to a layer.
            /// </summary>
            private void UpdatePosition()
            {
                var adorner = this.Parent as AdornerLayer;
                if (adorner != null)
                {
                    adorner.Update(this.AdornedElement);

                    if (this.isSetDesiredTransform)
                    {
                        this.child.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Records the press position and the pressed element; no drag starts until the mouse moves
        /// far enough.
        /// </summary>
        private void PreviewMouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            originPoint = e.GetPosition(this);
            isLeftButtonDown = true;
            if (sender is IInputElement)
            {
                draggedAssignKey = sender as IInputElement;
            }
        }

        /// <summary>
        /// Once the pointer moves past the threshold with the button down, it builds the adorner in
        /// the active window and positions it once. It then publishes the click so this key is
        /// highlighted, and runs a blocking Copy drag with an empty string payload. After
        /// DoDragDrop returns, the page state goes back to Normal and all drag state is cleared.
        /// </summary>
        private void PreviewMouseMoveHandler(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && isLeftButtonDown)
            {
                var currentPoint = e.GetPosition(this);
                if (CheckDistance(currentPoint, originPoint))
                {
                    var ownerWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
                    
                    dragAdorner = new DragAdorner(ownerWindow, sender as UIElement, e.GetPosition(draggedAssignKey), viewModel.keyboardLibrary.GetKeyboardColor(viewModel.keyboardData.TypeNumber));
                    // Called directly with null arguments so the adorner gets its offsets before
                    // it is added to the layer.
                    QueryContinueDragHandler(null, null);

                    var element = ownerWindow.Content as UIElement;
                    var adornerLayer = AdornerLayer.GetAdornerLayer(element);
                    adornerLayer.Add(dragAdorner);

                    viewModel.eventAggregator.GetEvent<ChangeKeymapPageStateEvent>().Publish(KeymapPageState.Normal);
                    viewModel.eventAggregator.GetEvent<ClickAssignKeyEvent>().Publish(new ClickAssignKeyEventEntity(UsageId,this));
                    DragDrop.DoDragDrop(this, "", DragDropEffects.Copy);
                    viewModel.eventAggregator.GetEvent<ChangeKeymapPageStateEvent>().Publish(KeymapPageState.Normal);

                    adornerLayer.Remove(dragAdorner);
                    isLeftButtonDown = false;
                    draggedAssignKey = null;
                    dragAdorner = null;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// A release with no drag in between counts as a click on this key.
        /// </summary>
        private void PreviewMouseUpHandler(object sender, MouseButtonEventArgs e)
        {
            if (isLeftButtonDown)
            {
                viewModel.eventAggregator.GetEvent<ClickAssignKeyEvent>().Publish(new ClickAssignKeyEventEntity(UsageId, this));
            }
            isLeftButtonDown = false;
        }

        /// <summary>
        /// Shows the hover outline that matches the key shape; its thickness is set by the
        /// page-state event.
        /// </summary>
        private void MouseEnterCommand(object sender, MouseEventArgs e)
        {
            if (IsEnter == true)
            {
                EnterMaskForOver.Visibility = Visibility.Visible;
            }
            else
            {
                MaskForOver.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Hides the hover outline shown on mouse enter.
        /// </summary>
        private void MouseLeaveCommand(object sender, MouseEventArgs e)
        {
            if (IsEnter == true)
            {
                EnterMaskForOver.Visibility = Visibility.Hidden;
            }
            else
            {
                MaskForOver.Visibility = Visibility.Hidden;
            }
            
        }

        /// <summary>
        /// Half the system drag distance in either axis is enough: with a 4-pixel minimum, moving 2
        /// pixels horizontally returns true.
        /// </summary>
        private bool CheckDistance(Point a, Point b)
        {
            return (
              SystemParameters.MinimumHorizontalDragDistance / 2 <= Math.Abs(a.X - b.X) ||
              SystemParameters.MinimumVerticalDragDistance / 2 <= Math.Abs(a.Y - b.Y));
        }

        /// <summary>
        /// Moves the adorner to the cursor position scaled back by the system scale (at 1.5, 300
        /// becomes 200). It then scrolls the main window's scroll viewer by 5 when the adorner is
        /// near an edge.
        /// </summary>
        private void QueryContinueDragHandler(object sender, QueryContinueDragEventArgs e)
        {
            if (dragAdorner != null)
            {
                var dragInverseRate = ( 1 / ToolUtility.GetSystemScale());
                var mousePoint = ToolUtility.GetCurrentCursorPosition((Visual)draggedAssignKey);
                var xoffset = mousePoint.X * dragInverseRate;
                var yoffset = mousePoint.Y * dragInverseRate;
                dragAdorner.LeftOffset = xoffset;
                dragAdorner.TopOffset = yoffset;                          
            }

            var mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

            double height = SystemParameters.WorkArea.Height;
            double width = SystemParameters.WorkArea.Width;

            // Scrolling up starts when the offset is under 10. Scrolling down starts within 70 of
            // the work area height while the viewport bottom is at 975 or less. Horizontally, the
            // limits are under 10, and within 40 of the work area width while the right edge is at
            // 1360 or less.
            if (dragAdorner.TopOffset < 10 && mainWindow.MainScrollViewer.VerticalOffset >= 0)
            {
                mainWindow.MainScrollViewer.ScrollToVerticalOffset(mainWindow.MainScrollViewer.VerticalOffset - 5);
            }
            else if (dragAdorner.TopOffset > height - 70 && mainWindow.MainScrollViewer.ActualHeight + mainWindow.MainScrollViewer.VerticalOffset <= 975)
            {
                mainWindow.MainScrollViewer.ScrollToVerticalOffset(mainWindow.MainScrollViewer.VerticalOffset + 5);
            }

            if (dragAdorner.LeftOffset < 10 && mainWindow.MainScrollViewer.HorizontalOffset >= 0)
            {
                mainWindow.MainScrollViewer.ScrollToHorizontalOffset(mainWindow.MainScrollViewer.HorizontalOffset - 5);
            }
            else if (dragAdorner.LeftOffset > width - 40 && mainWindow.MainScrollViewer.ActualWidth + mainWindow.MainScrollViewer.HorizontalOffset <= 1360)
            {
                mainWindow.MainScrollViewer.ScrollToHorizontalOffset(mainWindow.MainScrollViewer.HorizontalOffset + 5);
            }
        }

        /// <summary>
        /// Turns off the default drag cursors and shows a plain arrow while a Copy drop is allowed.
        /// </summary>
        private void UserControl_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = false;
            if ((e.Effects & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                Mouse.SetCursor(Cursors.Arrow);
                e.Handled = true;
            }
        }
    }
}
