/*
 * Runs the endless scroll of a slide show's preview list while its point of interest is
 * unselected, and stops the scroll otherwise. The template part named PoiView is found in
 * OnApplyTemplate. The LoopingListBoxPreview inside that PoiView's preview template is found on
 * Loaded, and only then is the view model's State watched.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Dymbrary.UiElements.DataLists;
using MediaScene.Lite.ViewModels;
using Prism.Commands;
using System.Windows.Threading;

namespace MediaScene.Lite.Views.Poi
{
    public class SlideShowView : Control
    {
        private LoopingListBox _loopingListBoxPreview;

        public SlideShowViewModel ViewModel
        {
            get { return DataContext as SlideShowViewModel; }
            set { DataContext = value; }
        }

        static SlideShowView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SlideShowView), new FrameworkPropertyMetadata(typeof(SlideShowView)));
        }

        private PoiView _poi;
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The handlers are attached only after the template part is known, since OnLoaded
            // reads _poi.
            _poi = (Template.FindName("PoiView", this)) as PoiView;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // A view unloaded with its scene has a disconnected DataContext, and so no ViewModel.
            if (ViewModel != null)
                ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Needs the PoiView's template to be applied, so that its PreviewPresenter has a
            // template to search.
            _loopingListBoxPreview = (_poi.PreviewPresenter.Template.FindName("LoopingListBoxPreview", _poi.PreviewPresenter)) as LoopingListBox;
            
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;

            // Deferred to ContextIdle, so it runs after pending layout and render work.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                                         new Action(() =>
                                         {
            _loopingListBoxPreview.Translate(ViewModel.Images.Count, ViewModel.Images.Count*12,
                                         RepeatBehavior.Forever);
                                         }));
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "State")
            {
                if (ViewModel.State == Core.Model.EPoiState.Unselected)
                {
                    // Uses the same arguments as on load, derived from the image count: 5 images
                    // give 5 and 60.
                    _loopingListBoxPreview.Translate(ViewModel.Images.Count, ViewModel.Images.Count*12,
                        RepeatBehavior.Forever);
                }
                else
                {
                    // Any state other than Unselected halts the preview scroll.
                    _loopingListBoxPreview.StopTranslate();
                }
            }
        }
    }
}
