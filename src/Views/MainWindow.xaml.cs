/*
 * Hosts the application's main window, sizes it to the screen's work area, and routes closing
 * through Prism events instead of letting the window close itself. Any user attempt to close is
 * cancelled and, while closing is allowed, turned into a ClickCloseButtonEvent for other code to
 * act on. The window only really closes when a CloseMainWindowEvent arrives.
 * EnableCloseButtonEvent and DisableCloseButtonEvent switch both the title-bar close button and
 * the Close item of the Win32 system menu, and set the flag that ClosingCommand checks.
 */
using System;
using System.Windows;
using Prism.Events;
using System.ComponentModel;
using System.Windows.Controls;
using PelreNor.Events;
using PelreNor.Models;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using MahApps.Metro.Controls;
using PelreNor.ViewModels;

namespace PelreNor.Views
{
    public partial class MainWindow : MetroWindow
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        /// <summary>
        /// Taken from DataContext right after InitializeComponent; it stays null when the markup
        /// supplies no MainWindowViewModel, and then no events are subscribed.
        /// </summary>
        public MainWindowViewModel viewModel;

        private bool isEnabledCloseButton = true;
        /// <summary>
        /// Set only just before Close() in CloseMainWindowEventListener so ClosingCommand lets that
        /// one close through; once set it is never cleared.
        /// </summary>
        private bool isClosingByCloseMainWindowEventListener = false;

        private const uint MF_BYCOMMAND = 0x00000000;
        private const uint MF_GRAYED = 0x00000001;
        private const uint SC_CLOSE = 0xF060;

        private const int WM_SHOWWINDOW = 0x00000018;

        public MainWindow()
        {
            InitializeComponent();

            if (DataContext is MainWindowViewModel)
            {
                viewModel = DataContext as MainWindowViewModel;
                WindowStartupLocation = StartupLocation();
                Subscribe();
            }
        }

        ~MainWindow()
        {
            if (viewModel != null)
            {
                Unsubscribe();
            }
        }

        private void ClosingCommand(object sender, CancelEventArgs e)
        {
            // A close requested through CloseMainWindowEvent is the only one allowed to complete;
            // every other close is cancelled below.
            if (isClosingByCloseMainWindowEventListener) return;
            e.Cancel = true;

            // While the close button is disabled the attempt is cancelled silently, with no event
            // published.
            if (!isEnabledCloseButton) return;
            viewModel.eventAggregator.GetEvent<ClickCloseButtonEvent>().Publish();
        }

        private void ActivatedCommand(object sender, EventArgs e)
        {
            viewModel.eventAggregator.GetEvent<ActivatedMainWindowEvent>().Publish();
        }

        private void Subscribe()
        {
            // ThreadOption.UIThread makes Prism run these listeners on the UI thread, which they
            // need because they change window properties and call Close().
            viewModel.eventAggregator.GetEvent<CloseMainWindowEvent>().Subscribe(CloseMainWindowEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<EnableCloseButtonEvent>().Subscribe(EnableCloseButtonEventListener, ThreadOption.UIThread);
            viewModel.eventAggregator.GetEvent<DisableCloseButtonEvent>().Subscribe(DisableCloseButtonEventListener, ThreadOption.UIThread);
        }

        private void Unsubscribe()
        {
            viewModel.eventAggregator.GetEvent<CloseMainWindowEvent>().Unsubscribe(CloseMainWindowEventListener);
            viewModel.eventAggregator.GetEvent<EnableCloseButtonEvent>().Unsubscribe(EnableCloseButtonEventListener);
            viewModel.eventAggregator.GetEvent<DisableCloseButtonEvent>().Unsubscribe(DisableCloseButtonEventListener);
        }

        private void CloseMainWindowEventListener()
        {
            isClosingByCloseMainWindowEventListener = true;
            // The flag must be set before Close(), because Close raises Closing synchronously and
            // ClosingCommand would otherwise cancel it.
            Close();
        }

        private void EnableCloseButtonEventListener()
        {
            isEnabledCloseButton = true;
            EnableCloseButtonAndMenu();
        }

        private void DisableCloseButtonEventListener()
        {
            isEnabledCloseButton = false;
            DisableCloseButtonAndMenu();
        }

        private void EnableCloseButtonAndMenu()
        {
            IsCloseButtonEnabled = true;

            var wndHelper = new WindowInteropHelper(this);
            var hMenu = GetSystemMenu(wndHelper.Handle, false);
            // With MF_BYCOMMAND, which is zero, and no grayed flag, the system menu's Close item
            // is enabled again.
            EnableMenuItem(hMenu, SC_CLOSE, MF_BYCOMMAND);
        }

        private void DisableCloseButtonAndMenu()
        {
            IsCloseButtonEnabled = false;

            var wndHelper = new WindowInteropHelper(this);
            var hMenu = GetSystemMenu(wndHelper.Handle, false);
            // Grays the system menu's Close item so closing is blocked there as well as on the
            // title-bar button.
            EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
        }

        // Size the window to the work area and center it on the screen
        public WindowStartupLocation StartupLocation()
        {
            var startupLocation = WindowStartupLocation.CenterScreen;

            Height = SystemParameters.WorkArea.Height;
            Width = SystemParameters.WorkArea.Width;

            return startupLocation;
        }
    }
}
