/*
 * Builds the state for the main window: it loads settings, shows the first configured scene and
 * starts two timers. One timer swaps in the next scene and the other closes everything open in the
 * current scene. Scene switching first runs the current scene's UnloadMediaElement command, which
 * the Scene view assigns, then replaces CurrentScene with a freshly loaded SceneViewModel. The
 * rotate command toggles RotateState, and the window turns each change into a visual state.
 */
using System;
using System.Diagnostics;
using Dymbrary.ViewModels;
using MediaScene.Core.Model;
using MediaScene.Core.Utils;
using Prism.Commands;
using System.Windows;
using System.Windows.Input;

namespace MediaScene.Lite.ViewModels
{
    public class MainWindowViewModel:BaseViewModel
    {
        private bool _isCloseButtonVisible;
        public Boolean IsCloseButtonVisible
        {
            get { return _isCloseButtonVisible; }
            set
            {
                _isCloseButtonVisible = value;
                OnPropertyChanged("IsCloseButtonVisible");
            }
        }

        private Rotate _rotateState;
        public Rotate RotateState
        {
            get { return _rotateState; }
            set
            {
                _rotateState = value;
                OnPropertyChanged("RotateState");
            }
        }


        private SceneViewModel _scene;
        public SceneViewModel CurrentScene
        {
            get { return _scene; }
            set
            {
                _scene = value;
                OnPropertyChanged("CurrentScene");
            }
        }

        public string LogoPath { get; }
        public bool IsLogoVisible { get; }
        public bool IsInDemoMode { get; }

        public ICommand RotateCommand { get; set; }
        public ICommand CloseAppCommand { get; set; }
        public MainWindowViewModel()
        {
            // Runs before any SettingsManager value below is read.
            SettingsManager.GetData();
            IsCloseButtonVisible = SettingsManager.IsClosable;

            // With no config or an empty scene list, CurrentScene stays null, and the scene timer
            // then returns without switching.
            if (ConfigManager.ConfigInstance != null && ConfigManager.ConfigInstance.Scenes.Count > 0)
            {
                var source = new SceneViewModel();
                source.LoadDatas(ConfigManager.GetNextScene());
                CurrentScene = source;
            }

            LogoPath = ConfigManager.ConfigInstance?.LogoPath;
            IsLogoVisible = !SettingsManager.IsLogoHidden;
            IsInDemoMode = ConfigManager.IsInDemoMode;

            RotateCommand = new DelegateCommand(OnRotate);
            CloseAppCommand = new DelegateCommand(OnCloseApp);

            SettingsManager.StartSceneTimer(OnSceneTimer);
            // Each tick of this timer calls CloseAll on whichever scene is current at that moment,
            // and does nothing when there is none.
            SettingsManager.StartPoiMinimizerTimer((sender, args) => CurrentScene?.CloseAll());
        }

        /// <summary>
        /// Moves to the next scene, unless a point of interest is open.
        /// </summary>
        private void OnSceneTimer(object sender, EventArgs e)
        {
            if (!ConfigManager.IsSwitchable || CurrentScene == null)
                return;

            // Stops the outgoing scene's media before the new view model replaces it; the ?. skips
            // the call while no command is set.
            CurrentScene.UnloadMediaElement?.Execute(null);
            var source = new SceneViewModel();
            source.LoadDatas(ConfigManager.GetNextScene());
            CurrentScene = source;
        }

        private void OnCloseApp()
        {
            Process.GetCurrentProcess().Kill();
        }


        void OnRotate()
        {
            // Toggles between the two states, so Normal becomes Rotated and Rotated becomes
            // Normal; any other value throws.
            switch (RotateState)
            {
                case Rotate.Normal:
                    RotateState = Rotate.Rotated;
                    break;
                case Rotate.Rotated:
                    RotateState = Rotate.Normal;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
