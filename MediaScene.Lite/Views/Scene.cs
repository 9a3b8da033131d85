using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using MediaScene.Core.Utils;
using MediaScene.Lite.ViewModels;
using Prism.Commands;

namespace MediaScene.Lite.Views
{
    /// <summary>
    /// Templated scene control that hands its view model a command for stopping the hosted video.
    /// </summary>
    public class Scene:Control
    {
        private MediaElement _medialElement;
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
        /// MediaElement. The selector cast throws if the selector is not a
        /// BackgroundTemplateSelector.
        /// </summary>
        private void ExecuteMethod()
        {
            var ctr2 =Template.FindName("myMediaElement", this) as UserControl;

            if (ctr2 != null)
            {
                FindVisualChild<UserControl>(this);

                var dddd = (BackgroundTemplateSelector)ctr2.ContentTemplateSelector;
                DataTemplate template = dddd.VideoTemplate;

                if (ctr2.Content is MediaElement)
                {
                    _medialElement = ctr2.Content as MediaElement;
                    _medialElement.Pause();
                    _medialElement.Stop();
                    _medialElement = null;
                }
            }
        }
        /// <summary>
        /// Depth-first search that returns the first visual descendant of type TChildItem, or null;
        /// obj itself is never tested.
        /// </summary>
        private TChildItem FindVisualChild<TChildItem>(DependencyObject obj)
    where TChildItem : DependencyObject
        {
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is TChildItem)
                    return (TChildItem)child;
                else
                {
                    var childOfChild = FindVisualChild<TChildItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Skipped in the designer and when no SceneViewModel is set; the command is recreated
            // on every Loaded.
            if (!DesignerProperties.GetIsInDesignMode(this) && ViewModel != null)
            {
                ViewModel.UnloadMediaElement = new DelegateCommand(ExecuteMethod);
            }
        }
    }
}
