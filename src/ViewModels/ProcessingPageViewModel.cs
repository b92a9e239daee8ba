/*
 * Drives a processing overlay from events: a start event fills the two detail labels, shows the
 * root grid and asks for the close button to be disabled; a stop event hides the grid, clears the
 * percentage and asks for the close button to be enabled again. Progress events in between update
 * a percentage string. The handlers are subscribed in the constructor and removed in the
 * finalizer, and every bound property notifies through SetProperty.
 */
using PelreNor.Events;
using PelreNor.Models;
using PelreNor.Models.Definitions;
using PelreNor.Properties;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Windows.Threading;
using System.Windows;

namespace PelreNor.ViewModels
{
    class ProcessingPageViewModel : BindableBase
    {

        //---------------------------------
        // 
        // [Public Property]
        // 
        //---------------------------------
        string detailLabelUp = "";
        public string DetailLabelUp
        {
            get
            {
                return detailLabelUp;
            }
            set
            {
                SetProperty(ref detailLabelUp, value);
            }
        }

        string detailLabelBottom = "";
        public string DetailLabelBottom
        {
            get
            {
                return detailLabelBottom;
            }
            set
            {
                SetProperty(ref detailLabelBottom, value);
            }
        }


        /// <summary>
        /// Starts Hidden, so the overlay stays out of sight until a start event arrives; Hidden,
        /// unlike Collapsed, still keeps its layout space.
        /// </summary>
        Visibility rootGridVisibility = Visibility.Hidden;
        public Visibility RootGridVisibility
        {
            get
            {
                return rootGridVisibility;
            }
            set
            {
                SetProperty(ref rootGridVisibility, value);
            }
        }

        string progressRate = "";
        public string ProgressRate
        {
            get
            {
                return progressRate;
            }
            set
            {
                SetProperty(ref progressRate, value);
            }
        }


        //---------------------------------
        // 
        // [Private Property]
        // 
        //---------------------------------
        private ILogger logger;
        private Prism.Events.IEventAggregator eventAggregator;


        //---------------------------------
        // 
        // [Constructor]
        // 
        //---------------------------------
        public ProcessingPageViewModel(ILogger logger
            , Prism.Events.IEventAggregator eventAggregator
            )
        {
            this.logger = logger;
            this.eventAggregator = eventAggregator;

            this.Subscribe();
        }



        //--------------------
        // 
        // Finalize
        //
        //--------------------
        ~ProcessingPageViewModel()
        {
            // Runs only when the garbage collector finalizes this instance; it removes the three
            // handlers added by Subscribe.
            this.Unsubscribe();
        }


        //----------------------
        // 
        // [Private Functions]
        // 
        //----------------------
        private void Subscribe()
        {
            // Start and stop handlers are marshalled to the UI thread, whichever thread publishes
            // the event.
            this.eventAggregator.GetEvent<StartProcessingEvent>().Subscribe(this.ProcessingStartEventListener, ThreadOption.UIThread);
            this.eventAggregator.GetEvent<StopProcessingEvent>().Subscribe(this.ProcessingEndListener, ThreadOption.UIThread);
            // Subscribed without a thread option, so this handler runs on the thread that
            // publishes the progress event.
            this.eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Subscribe(this.NortificateFirmupProgressEventListener);
        }

        private void Unsubscribe()
        {
            this.eventAggregator.GetEvent<StartProcessingEvent>().Unsubscribe(this.ProcessingStartEventListener);
            this.eventAggregator.GetEvent<StopProcessingEvent>().Unsubscribe(this.ProcessingEndListener);
            this.eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Unsubscribe(this.NortificateFirmupProgressEventListener);
        }

        private void ProcessingStartEventListener(StartProcessingEventEntity input)
        {
            this.DetailLabelUp = input.detailLabelUp;
            this.DetailLabelBottom = input.detailLabelBottom;
            // The labels are set before the grid is shown, so the overlay appears already holding
            // the new text.
            this.RootGridVisibility = Visibility.Visible;

            this.eventAggregator.GetEvent<DisableCloseButtonEvent>().Publish();
        }

        private void ProcessingEndListener()
        {
            this.RootGridVisibility = Visibility.Hidden;

            // Clearing the percentage here keeps a finished run's last value from showing when the
            // next start event makes the overlay visible again.
            this.ProgressRate = "";

            this.eventAggregator.GetEvent<EnableCloseButtonEvent>().Publish();
        }

        private void NortificateFirmupProgressEventListener(NortificateFirmupProgressEventEntity entity)
        {
            // Formats the rate with its default ToString and appends a percent sign, so a rate of
            // 42 gives "42%"; no clamping or rounding is applied.
            this.ProgressRate = entity.CompletedRate.ToString() + "%";
        }

    }
}
