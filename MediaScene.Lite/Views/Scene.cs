/*
 * Hosts a scene's template and gives the bound SceneViewModel an UnloadMediaElement command that
 * stops the background media. The command is assigned on Loaded and again whenever the DataContext
 * changes, which lets MainWindowViewModel stop the outgoing scene's media before switching.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using MediaScene.Lite.ViewModels;
using Prism.Commands;

namespace MediaScene.Lite.Views
{
    public class Scene:Control
    {
        private MediaElement _mediaElement;
        static Scene()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Scene), new FrameworkPropertyMetadata(typeof(Scene)));
        }

        private SceneViewModel ViewModel
        {
            get { return DataContext as SceneViewModel; }
            set { DataContext = value; }
        }

        public Scene()
        {
            Loaded +=OnLoaded;
            // Each new scene's view model gets the command too, not only the first one.
            DataContextChanged += (sender, args) => OnLoaded(sender, null);
        }

        /// <summary>
        /// Acts only if the part myMediaElement is a UserControl whose content is currently a
        /// MediaElement.
        /// </summary>
        private void StopMediaElement()
        {
            // Looks the part up on each call, so it always uses the template applied at that
            // moment.
            var background = Template.FindName("myMediaElement", this) as UserControl;

            if (background != null)
            {
                if (background.Content is MediaElement)
                {
                    _mediaElement = background.Content as MediaElement;
                    // Pauses, then stops the player; the field is cleared right away, so no
                    // reference is kept between calls.
                    _mediaElement.Pause();
                    _mediaElement.Stop();
                    _mediaElement = null;
                }
            }
        }
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Called with a null routedEventArgs from DataContextChanged; the argument is never
            // read.
            if (!DesignerProperties.GetIsInDesignMode(this) && ViewModel != null)
            {
                ViewModel.UnloadMediaElement = new DelegateCommand(StopMediaElement);
            }
        }
    }
}
