/*
 * Keeps a six-switch DIP switch picture in step with UpdateDipSwitchEvent messages from the view
 * model's event aggregator. The constructor subscribes, on the UI thread, only when XAML has
 * already set a DipSwitchViewModel as DataContext, and the finalizer unsubscribes. Each message
 * that names this control sets on/off images per switch, hides error images for switches without
 * error, and replaces the tooltip.
 */
using PelreNor.Events;
using PelreNor.ViewModels;
using PelreNor.Properties;
using Prism.Events;
using System.Windows;
using System.Windows.Controls;

namespace PelreNor.Views
{
    public partial class DipSwitch : UserControl
    {
        /// <summary>
        /// View Model
        /// </summary>
        private DipSwitchViewModel viewModel;

        /// <summary>
        /// Constructor
        /// </summary>
        public DipSwitch()
        {
            InitializeComponent();
            // With no DataContext at this point no subscription is made, so the listener below is
            // never called for this instance.
            if (DataContext != null)
            {
                viewModel = DataContext as DipSwitchViewModel;
                viewModel.eventAggregator.GetEvent<UpdateDipSwitchEvent>().Subscribe(UpdateDipSwitchEventListener, ThreadOption.UIThread);
            }
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~DipSwitch()
        {
            viewModel?.eventAggregator.GetEvent<UpdateDipSwitchEvent>().Unsubscribe(UpdateDipSwitchEventListener);
        }

        /// <summary>
        /// DipSwitch更新時処理
        /// </summary>
        private void UpdateDipSwitchEventListener(UpdateDipSwitchEventEntity entity)
        {
            // The event goes to every subscribed DipSwitch; only the one whose Name matches
            // TargetName handles it.
            if (entity.TargetName != Name) return;

            Image[] imagesOn = { Switch1On, Switch2On, Switch3On, Switch4On, Switch5On, Switch6On };
            Image[] imagesOff = { Switch1Off, Switch2Off, Switch3Off, Switch4Off, Switch5Off, Switch6Off };
            Image[] imagesError = { Switch1Error, Switch2Error, Switch3Error, Switch4Error, Switch5Error, Switch6Error };
            Image[] imagesErrorIcon = { Switch1ErrorIcon, Switch2ErrorIcon, Switch3ErrorIcon, Switch4ErrorIcon, Switch5ErrorIcon, Switch6ErrorIcon };

            // The tooltip style is loaded again from ToolTipStyle.xaml on every matching update.
            ResourceDictionary resourceDictionary = new ResourceDictionary
            {
                Source = new System.Uri("pack://application:,,,/Styles/ToolTipStyle.xaml", System.UriKind.RelativeOrAbsolute)
            };
            Style toolTipStyle = resourceDictionary["ToolTipStyle"] as Style;

            // Status and ErrorStatus must each hold at least six entries; index i maps to switch
            // i+1, e.g. Status[0] true shows Switch1On and hides Switch1Off.
            for (int i = 0; i < 6; i++)
            {
                if (entity.Status[i])
                {
                    imagesOn[i].Visibility = Visibility.Visible;
                    imagesOff[i].Visibility = Visibility.Hidden;
                }
                else
                {
                    imagesOn[i].Visibility = Visibility.Hidden;
                    imagesOff[i].Visibility = Visibility.Visible;
                }

                // A switch with ErrorStatus false hides its error image, its icon and the shared
                // CoverImage; a switch with true keeps whatever visibility it already had.
                if (!entity.ErrorStatus[i])
                {
                    CoverImage.Visibility = Visibility.Hidden;
                    imagesError[i].Visibility = Visibility.Hidden;
                    imagesErrorIcon[i].Visibility = Visibility.Hidden;
                }
            }

            ToolTip = new ToolTip
            {
                Style = toolTipStyle,
                Content = Properties.Resources.DipSwitch_ToolTip_Label,
            };
        }
    }
}
