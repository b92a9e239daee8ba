/*
 * Holds the ScreenManager passed to its constructor in a public field and has no other state,
 * commands or bindable properties.
 */
using Prism.Mvvm;
using PelreNor.Models;
using System.Windows;
using System.Windows.Controls;
using PelreNor.Events;
using Prism.Events;

namespace PelreNor.ViewModels {
    class ProxyAuthenticationWindowViewModel : BindableBase {
        public ScreenManager screenManager;

        public ProxyAuthenticationWindowViewModel(ScreenManager screenManager) {
            this.screenManager = screenManager;
        }
    }
}
