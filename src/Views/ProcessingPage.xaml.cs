/*
 * Shows a busy indicator whose "spin" storyboard, looked up from ProcessingCircle's resources,
 * starts as soon as the control is built.
 */
using System.Windows;
using Prism.Events;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace PelreNor.Views
{
    public partial class ProcessingPage : UserControl
    {
        public ProcessingPage()
        {
            InitializeComponent();

            var story = (Storyboard)ProcessingCircle.FindResource("spin");
            story.Begin();
        }
    }
}
