/*
 * Lays out one point of interest as a templated control with two slots, PreviewPresenter and
 * Presenter. It animates between a small "BaseState" and a larger "MediumSize" visual state as the
 * view model's State changes. On going to the larger state it checks the view against the main
 * window's root grid, and when the view reaches past the edge it slides it back inside with a
 * translate transform. Returning to the small state animates the translation back to zero. The
 * State handler is attached on Loaded and detached on Unloaded.
 */
using System;
using System.ComponentModel;
using MediaScene.Lite.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Dymbrary.Extensions;
using Dymbrary.Utils;

namespace MediaScene.Lite.Views.Poi
{
    [TemplateVisualState(Name = "BaseState", GroupName = "VisualStateGroup")]
    [TemplateVisualState(Name = "MediumSize", GroupName = "VisualStateGroup")]
    public class PoiView : Control
    {
        /// <summary>
        /// Filled by the point-of-interest templates; VideoView and SlideShowView look up their
        /// preview parts inside this control's template.
        /// </summary>
        public static readonly DependencyProperty PreviewPresenterProperty =
            DependencyProperty.Register("PreviewPresenter", typeof (Control), typeof (PoiView),
                                        new PropertyMetadata(null));

        public Control PreviewPresenter
        {
            get { return (Control) GetValue(PreviewPresenterProperty); }
            set { SetValue(PreviewPresenterProperty, value); }
        }

        /// <summary>
        /// VideoView finds the MediaElement it plays inside this control's template.
        /// </summary>
        public static readonly DependencyProperty PresenterProperty =
            DependencyProperty.Register("Presenter", typeof (Control), typeof (PoiView),
                                        new PropertyMetadata(null));

        public Control Presenter
        {
            get { return (Control) GetValue(PresenterProperty); }
            set { SetValue(PresenterProperty, value); }
        }

        public PoiViewModel ViewModel
        {
            get { return DataContext as PoiViewModel; }
            set { DataContext = value; }
        }

        static PoiView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PoiView),
                                                     new
                                                         FrameworkPropertyMetadata(typeof (PoiView)));
        }

        /// <summary>
        /// Created once and reused, so each animation moves the same transform the view renders
        /// with.
        /// </summary>
        private readonly TransformGroup _transformGroup = new TransformGroup();


        private readonly TranslateTransform _translate = new TranslateTransform();

        public PoiView()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            // The group is assigned as RenderTransform, so the offset moves the drawing without
            // changing layout.
            _transformGroup.Children.Add(_translate);

            RenderTransform = _transformGroup;
        }

        /// <summary>
        /// A view unloaded with its scene has a disconnected DataContext, and so no ViewModel:
        /// there is then nothing to unsubscribe from.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this) && ViewModel != null)
            {
                ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Skipped at design time; outside it the DataContext must be a PoiViewModel, since
            // ViewModel is used here without a null check.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                ViewModel.PropertyChanged += ViewModelOnPropertyChanged;

                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                                       new Action(() =>
                                       {
                                           ViewModel.State = Core.Model.EPoiState.Unselected;//set this first so the animation will be correct when you open the app
                                           VisualStateManager.GoToState(this, "BaseState", true);//need this, otherwise will trigger the propertyChanged.
                                       }));

            }
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "State")
            {
                // Unselected maps to BaseState, and every other state maps to MediumSize.
                VisualStateManager.GoToState(this, ViewModel.State == Core.Model.EPoiState.Unselected ? "BaseState" : "MediumSize", true);

                if (ViewModel.State == Core.Model.EPoiState.Unselected)
                {
                    // Animates back to the untranslated position, undoing any earlier boundary
                    // correction.
                    var p = new TranslateTransform { X = 0, Y = 0 };

                    UI.AnimateTranslation(_translate, p, 1,
                                                  new QuarticEase() { EasingMode = EasingMode.EaseInOut },
                                                  this, () =>
                                                  {
                                                      _translate.X = p.X;
                                                      _translate.Y = p.Y;
                                                  });
                }
                else
                {
                    Vector correction;
                    Window mainWindow = null;


                    // Keeps the last open window of type MainWindow; its content is expected to be
                    // a Viewbox whose child is the root Grid.
                    foreach (var window in Application.Current.Windows)
                    {
                        if (window is MainWindow)
                        {
                            mainWindow = window as Window;
                        }
                    }

                    var grid = (mainWindow.Content as Viewbox).Child as Grid;

                    // The third argument is built from the view's size, so a 100 by 80 view passes
                    // (200, -200). When the check returns true, correction is the vector the
                    // offset is moved back by.
                    if (this.IsPastBoundaryNoTolerance(grid, out correction,
                                                          new Vector(ActualWidth * 2, -ActualHeight * 2.5)))
                    {
                        var p = new TranslateTransform { X = _translate.X, Y = _translate.Y };

                        // Subtracts the correction from the current offset: at (10, 0) with a
                        // correction of (40, -20), the target becomes (-30, 20).
                        p.X -= correction.X;
                        p.Y -= correction.Y;

                        // The callback writes the target into the transform, so the final offset
                        // holds exactly those values.
                        UI.AnimateTranslation(_translate, p, 1,
                                                      new QuarticEase() { EasingMode = EasingMode.EaseOut },
                                                      this, () =>
                                                      {
                                                          _translate.X = p.X;
                                                          _translate.Y = p.Y;
                                                      });

                    }
                }
            }
        }
    }
}
