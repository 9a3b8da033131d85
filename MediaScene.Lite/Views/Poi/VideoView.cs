/*
 * Drives the two video players of a video point of interest. The preview player loops from load to
 * unload, while the presenter player plays only while the item is Selected and is stopped in the
 * Unselected and Medium states. Both players are template parts looked up through the PoiView
 * named in this control's template: the preview player on Loaded, and the presenter player lazily
 * at the first State change. Unloading stops the preview player, clears its source and detaches
 * the handlers.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MediaScene.Core.Model;
using MediaScene.Lite.ViewModels;
using System;

namespace MediaScene.Lite.Views.Poi
{
    public class VideoView : Control
    {
        private MediaElement _previewMediaElement;
        private PoiView _poi;
        private MediaElement _presenterMediaElement;//used when the content is presented

        public VideoViewModel ViewModel
        {
            get { return DataContext as VideoViewModel; }
            set { DataContext = value; }
        }

        static VideoView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoView), new FrameworkPropertyMetadata(typeof(VideoView)));
        }

        public VideoView()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // OnLoaded and the State handler reach both players through this part.
            _poi = (Template.FindName("PoiView", this)) as PoiView;//find the poiView
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // After Stop, a null Source leaves the player with no media; nulling the field makes a
            // second unload skip this block.
            if (_previewMediaElement != null)
            {
                _previewMediaElement.MediaEnded -= PreviewMediaElementOnMediaEnded;
                _previewMediaElement.Stop();
                _previewMediaElement.Source = null;
                _previewMediaElement = null;
                // A view unloaded with its scene has a disconnected DataContext, and so no ViewModel.
                if (ViewModel != null)
                    ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Expects the DataContext to be a VideoViewModel here; OnUnloaded removes this
            // subscription.
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;

            _previewMediaElement = (_poi.PreviewPresenter.Template.FindName("PreviewMediaElement", _poi.PreviewPresenter)) as MediaElement;
                                     
            _previewMediaElement.MediaEnded += PreviewMediaElementOnMediaEnded;
            // Starts playing only when the template has already given the player a source.
            if (_previewMediaElement.Source != null)
                _previewMediaElement.Play();

        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "State")
            {
                switch (ViewModel.State)
                {
                    case EPoiState.Selected://fullscreen. no medium slider size
                        // The presenter player is looked up once and then cached; while the lookup
                        // finds nothing, it is retried on every State change.
                        if (_presenterMediaElement == null)
                        {
                            _presenterMediaElement = (_poi.Presenter.Template.FindName("MediaElement", _poi.Presenter)) as MediaElement;

                        }
                        if (_presenterMediaElement != null)
                        {
                            // Selected is the only state that plays the presenter video.
                            _presenterMediaElement.Play();
                        }
                        break;

                    case EPoiState.Unselected://small size
                        if (_presenterMediaElement == null)
                        {
                            _presenterMediaElement = (_poi.Presenter.Template.FindName("MediaElement", _poi.Presenter)) as MediaElement;

                        }
                        if (_presenterMediaElement != null)
                        {
                            // Stop also rewinds, so reselecting starts the video from the
                            // beginning.
                            _presenterMediaElement.Stop();
                        }

                        break;

                        case EPoiState.Medium://medium size
                        if (_presenterMediaElement == null)
                        {
                            _presenterMediaElement = (_poi.Presenter.Template.FindName("MediaElement", _poi.Presenter)) as MediaElement;

                        }
                        if (_presenterMediaElement != null)
                        {
                            _presenterMediaElement.Stop();
                        }

                        break;
                }

            }
        }

        private void PreviewMediaElementOnMediaEnded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Rewinds and restarts, so the preview plays in a loop.
            _previewMediaElement.Position = TimeSpan.FromMilliseconds(0);
            _previewMediaElement.Play();
        }
    }
}
