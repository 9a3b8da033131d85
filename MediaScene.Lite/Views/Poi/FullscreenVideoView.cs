/*
 * Lookless control for the fullscreen video; all of its visuals come from the default style keyed
 * by its type.
 */
using System.Windows;
using System.Windows.Controls;
using MediaScene.Lite.ViewModels;

namespace MediaScene.Lite.Views.Poi
{
    public class FullscreenVideoView:Control
    {
        static FullscreenVideoView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FullscreenVideoView), new FrameworkPropertyMetadata(typeof(FullscreenVideoView)));
        }

        public FullscreenVideoView()
        {

        }
    }
}
