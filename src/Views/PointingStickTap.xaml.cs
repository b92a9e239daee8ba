/*
 * A WPF checkbox control: the IsChangeable dependency property sets its style and whether it can
 * be clicked, and Prism UpdatePointingStickTapEvent messages whose TargetName matches this
 * control's Name set its checked state. Both the constructor and the property-change callback
 * store the instance in a static field and then call the static UpdateStyle, which loads styles
 * from pack URIs and applies them to whichever instance was stored last. The event subscription is
 * made in the constructor only when DataContext is already non-null, and the finalizer removes it.
 */
using PelreNor.Events;
using PelreNor.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PelreNor.Views
{
    /// <summary>
    /// PointingStickTap.xaml の相互作用ロジック
    /// </summary>
    public partial class PointingStickTap : UserControl
    {
        private static PointingStickTap pointingStickTap;
        private PointingStickTapViewModel viewModel;
        public bool IsChangeable
        {
            get { return (bool)GetValue(IsChangeableProperty); }
            set { SetValue(IsChangeableProperty, value); }
        }
        /// <summary>
        /// The default is false, so a control is unchangeable until the property is set to true,
        /// and the callback runs only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty IsChangeableProperty =
            DependencyProperty.Register(nameof(IsChangeable), typeof(bool), typeof(PointingStickTap),
            new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnValuePropertyChanged)));
        /// <summary>
        /// The changed control becomes the static instance that the restyle goes through.
        /// </summary>
        private static void OnValuePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            pointingStickTap = (PointingStickTap)dependencyObject;
            UpdateStyle();
        }

        public PointingStickTap()
        {
            this.InitializeComponent();
            // Must be set before UpdateStyle below, which reaches the control only through this
            // static field.
            pointingStickTap = this;
            UpdateStyle();
            // DataContext is read once here, so a data context assigned after construction never
            // subscribes.
            if (this.DataContext != null)
            {
                this.viewModel = this.DataContext as PointingStickTapViewModel;
                // ThreadOption.UIThread runs the listener on the UI thread, which it needs because
                // it writes IsChecked.
                this.viewModel.eventAggregator.GetEvent<UpdatePointingStickTapEvent>().Subscribe(UpdatePointingStickTapEventListener,
                    Prism.Events.ThreadOption.UIThread);
            }
        }

        ~PointingStickTap()
        {
            // Unsubscribes only when a view model was captured in the constructor.
            this.viewModel?.eventAggregator.GetEvent<UpdatePointingStickTapEvent>().Unsubscribe(UpdatePointingStickTapEventListener);
        }

        /// <summary>
        /// <para>
        /// CheckBoxのスタイルを更新
        /// </para>
        /// </summary>
        public static void UpdateStyle()
        {
            // Both dictionaries are loaded fresh on every call.
            var checkboxResourceDictionary = new ResourceDictionary() { Source = new Uri("pack://application:,,,/Styles/CheckboxStyle.xaml", UriKind.RelativeOrAbsolute) };
            var changeableCheckboxStyle = checkboxResourceDictionary["ChangeableCheckboxStyle"] as Style;
            var unChangeableCheckboxStyle = checkboxResourceDictionary["UnChangeableCheckboxStyle"] as Style;
            var tooltipResourceDictionary = new ResourceDictionary() { Source = new Uri("pack://application:,,,/Styles/ToolTipStyle.xaml", UriKind.RelativeOrAbsolute) };
            var tooltipStyle = tooltipResourceDictionary["ToolTipStyle"] as Style;
            // The tooltip is rebuilt on every call, so it follows the current culture's resource
            // string.
            pointingStickTap.PointingStickCheckBox.ToolTip = new ToolTip
            {
                Style = tooltipStyle,
                Content = Properties.Resources.GesturePadAndPointingStickTap_Checkbox_ToolTip_Label,
            };
            // Style切り替え
            if (pointingStickTap.IsChangeable == true)
            {
                pointingStickTap.PointingStickCheckBox.Style = changeableCheckboxStyle;
                // With IsHitTestVisible true, mouse input can toggle the box.
                pointingStickTap.PointingStickCheckBox.IsHitTestVisible = true;
            }
            else
            {
                pointingStickTap.PointingStickCheckBox.Style = unChangeableCheckboxStyle;
                // With IsHitTestVisible false, clicks pass through, so the user cannot toggle the
                // box, and the style only sets how it looks.
                pointingStickTap.PointingStickCheckBox.IsHitTestVisible = false;
            }
        }

        /// <summary>
        /// <para>
        /// ポインティングスティックタップ更新イベントリスナ
        /// </para>
        /// </summary>
        /// <param name="entity">更新イベント情報</param>
        private void UpdatePointingStickTapEventListener(UpdatePointingStickTapEventEntity entity)
        {
            // Check box更新
            if (entity.TargetName == Name)
            {
                // A Status of true checks the box; any other value unchecks it.
                if (entity.Status == true)
                {
                    PointingStickCheckBox.IsChecked = true;
                }
                else
                {
                    PointingStickCheckBox.IsChecked = false;
                }
            }
        }
    }
}
