/*
 * Lookless control whose look comes from the style keyed by its type; its DataContext is expected
 * to be a SlideShowViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MediaScene.Core.Model;
using MediaScene.Lite.ViewModels;

namespace MediaScene.Lite.Views.Poi
{
    public class FullscreenSlideShowView : Control
    {
        public SlideShowViewModel ViewModel
        {
            // Reads null when the DataContext is not a SlideShowViewModel.
            get { return DataContext as SlideShowViewModel; }
            set { DataContext = value; }
        }

        static FullscreenSlideShowView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FullscreenSlideShowView), new FrameworkPropertyMetadata(typeof(FullscreenSlideShowView)));
        }

        public FullscreenSlideShowView()
        {

        }
    }
}
