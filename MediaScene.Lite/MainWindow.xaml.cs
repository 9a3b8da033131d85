/*
 * Hosts the main view model and turns its RotateState into a visual state on the grid. It also
 * hides the splash screen at startup and brings the window to the front once loaded. Mouse-button
 * input through OnUse restarts the scene and idle timers kept in SettingsManager, and Alt+F4 ends
 * the whole process at once instead of closing the window.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using MediaScene.Core.Utils;
using MediaScene.Lite.ViewModels;
using MediaScene.Lite.Views;

namespace MediaScene.Lite
{
    [Export]
    public partial class MainWindow
    {
        /// <summary>
        /// Wraps DataContext, and reads null when the context holds anything other than a
        /// MainWindowViewModel.
        /// </summary>
        public MainWindowViewModel ViewModel
        {
            get { return DataContext as MainWindowViewModel; }
            set { DataContext = value; }
        }

        public MainWindow()
        {
            InitializeComponent();

            ViewModel = new MainWindowViewModel();
            // The visual state name is the enum value's text, so the grid needs a state named
            // after each Rotate member.
            ViewModel.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "RotateState")
                    VisualStateManager.GoToElementState(grid, ViewModel.RotateState.ToString(), true);
            };

            Core.SplashScreen.GetInstance().Visibility = Visibility.Collapsed;

            Loaded +=OnLoaded;
        }

        private void OnLoaded(Object sender, RoutedEventArgs routedEventArgs)
        {
            // ContextIdle runs the activation after pending layout and render work, once the
            // window is shown.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                                         new Action(() =>
                                         {
                                             this.Activate();                                            
                                         }));
        }

        public void ClearAndHide()
        {
            Hide();
        }

        private void CloseMainApp()
        {
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Any touch counts as use: the scene and idle timers start again.
        /// </summary>
        private void OnUse(object sender, MouseButtonEventArgs e)
        {
            SettingsManager.RestartTimer(SettingsManager.SceneSwitcher);
            SettingsManager.RestartTimer(SettingsManager.POIMinimizerTimer);
        }

        private void Window_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F4 arrives as Key.System, with the pressed key carried in SystemKey.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                CloseMainApp();
            }
        }
    }
}
