/*
 * Keeps the ScreenManager given to its constructor in a public field and has no other state or
 * logic.
 */
using PelreNor.Models;

namespace PelreNor.ViewModels
{
    /// <summary>
    /// バージョンウィンドウ用ViewModel
    /// </summary>
    class VersionWindowViewModel
    {
        public ScreenManager screenManager;

        public VersionWindowViewModel(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
        }
    }
}
