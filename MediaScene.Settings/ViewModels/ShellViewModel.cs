/*
 * Drives the top-level settings screen: it holds the main settings and a list of scenes, and
 * switches between the main screen and one selected scene. Initialize must run first; it sets up
 * the cache, hooks the license refresh, loads the settings and scenes, and then shows the main
 * screen. Save validates on a background task, writes to the cache folder, reloads from it, and
 * reports the result in a popup that closes after three seconds. The license's SceneLimit caps the
 * number of scenes, and PoiPerScene caps the pins in each scene.
 */
using MediaScene.Settings.Models;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Dymbrary.Utils;
using Dymbrary.ViewModels;
using MediaScene.Core.Utils;

namespace MediaScene.Settings.ViewModels
{
	public class ShellViewModel : BaseViewModel
    {
        /// <summary>
        /// The folder the scenes were last loaded from; Initialize sets it, and a successful Save
        /// moves it to the current cache.
        /// </summary>
        public string CurrentFolder;

        private SceneViewModel _currentScene;
        private MainSettingsViewModel _mainSettings;
        private bool _mainScreenDisplayed;
        private SolidColorBrush _rectangleColor;
        private bool _isLoading;
        private bool _popupIsOpen;
        private string _errorMsg;
        private SolidColorBrush _popupBackground;
        private SolidColorBrush _textColor;

        public MainSettingsViewModel MainSettings
        {
            get => _mainSettings;
            set
            {
                _mainSettings = value; 
                OnPropertyChanged("MainSettings");
            }
        }

        public SceneViewModel CurrentScene
        {
            get => _currentScene;
            set
            {
                // Selecting a scene hides the main screen and recolours the rectangle. A null
                // value only changes the field, so MainSettingsOnTouch sets those properties
                // itself.
                if (value != null)
                {
                    MainSettings.ButtonState = EButtonState.Default;
                    MainScreenDisplayed = false;
                    RectangleColor = (SolidColorBrush) new BrushConverter().ConvertFrom("#FF0B537B");
                }

                _currentScene = value;
                OnPropertyChanged("CurrentScene");
            }
        }
        
        public bool MainScreenDisplayed
        {
            get => _mainScreenDisplayed;
            set
            {
                _mainScreenDisplayed = value;
                OnPropertyChanged("MainScreenDisplayed");
            }
        }
        public SolidColorBrush RectangleColor
        {
            get => _rectangleColor;
            set
            {
                _rectangleColor = value;
                OnPropertyChanged("RectangleColor");
            }
        }
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }
        public bool PopupIsOpen
        {
            get => _popupIsOpen;
            set
            {
                _popupIsOpen = value;
                OnPropertyChanged("PopupIsOpen");
            }
        }
        public string ErrorMsg
        {
            get => _errorMsg;
            set
            {
                _errorMsg = value;
                OnPropertyChanged("ErrorMsg");
            }
        }
        public SolidColorBrush PopupBackground
        {
            get => _popupBackground;
            set
            {
                _popupBackground = value;
                OnPropertyChanged("PopupBackground");
            }
        }
        public SolidColorBrush TextColor
        {
            get => _textColor;
            set
            {
                _textColor = value;
                OnPropertyChanged("TextColor");
            }
        }
        public ICommand CloseCommand { get; set; }
        public ICommand AddSceneCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ObservableCollection<SceneViewModel> ScenesCollection { get; set; }

        public ShellViewModel()
        {
            // The loading state lasts until Initialize finishes.
            IsLoading = true;
            MainScreenDisplayed = true;
            CloseCommand = new DelegateCommand(OnClose);
            AddSceneCommand = new DelegateCommand(OnAddScene);
            SaveCommand = new DelegateCommand(Save);
            ScenesCollection = new ObservableCollection<SceneViewModel>();
            MainSettings = new MainSettingsViewModel();
        }

        public void Initialize()
        {
            CacheManager.Initialize(ConfigManager.DataFolder);
            CurrentFolder = CacheManager.CurrentCache;

            MainSettings.TouchCommand = new DelegateCommand(MainSettingsOnTouch);
            MainSettings.LicenseRefreshed += RefreshApp;
            MainSettings.CheckLicense();

            MainSettings.Load(CurrentFolder);
            Load(CurrentFolder);

            IsLoading = false;
            // Runs the touch command so the app opens on the main screen with no scene selected.
            MainSettings.TouchCommand.Execute(null);
        }

        private void Load(string path)
        {
            var directories = Directory.GetDirectories(path);
            // Loads at most SceneLimit subfolders, in the order returned, and names each scene
            // after its folder; any further folders are ignored.
            for (var i = 0; i < Math.Min(App.MediaSceneRights.RightDetail.SceneLimit, directories.Count()); i++)
            {
                var dir = directories[i];

                var scene = new SceneViewModel()
                {
                    Model = new SceneModel
                    {
                        SceneName = Path.GetFileName(dir),
                        SceneDirectory = dir,
                    },
                    Limit = App.MediaSceneRights.RightDetail.PoiPerScene,
                };
                scene.DeleteEvent += SceneOnDeleteEvent;
                scene.Load(dir, App.MediaSceneRights.RightDetail.PoiPerScene);
                // Load also runs inside Save's background task, so the bound collection is changed
                // through the dispatcher.
                Application.Current.Dispatcher.Invoke(() => ScenesCollection.Add(scene));
            }
        }

        private void Unload()
        {
            foreach (var scene in ScenesCollection)
            {
                scene.Dispose();
                scene.DeleteEvent -= SceneOnDeleteEvent;
            }
            Application.Current.Dispatcher.Invoke(() => ScenesCollection.Clear());
        }

        /// <summary>
        /// The UI-thread step shows the loading state and leaves scene editing before validation
        /// and writing run on a pool thread. The continuation runs whether or not the task fails,
        /// and it reports either an error or the success text.
        /// </summary>
        public void Save()
        {
            var errorMsg = string.Empty;
            Application.Current.Dispatcher.Invoke(() =>
            {
                IsLoading = true;
                CurrentScene = null;
                MainSettings.TouchCommand.Execute(null);
            });

            Task.Run(() =>
            {
                var canSave = MainSettings.CanSave(out errorMsg);
                if (canSave)
                {
                    // Scene checks run in parallel, and Stop ends the loop early; with several
                    // failing scenes, which message is kept depends on timing.
                    Parallel.ForEach(ScenesCollection, (scene, loopState) =>
                    {
                        if (!scene.CanSave(out var sceneErrorMsg))
                        {
                            errorMsg = sceneErrorMsg;
                            canSave = false;
                            loopState.Stop();
                        }
                    });
                }

                if (canSave)
                {
                    // Duplicate scene names get "- Copie" appended, using the same pairwise pass
                    // as pin names. Each scene saves into a folder named after it, and Save first
                    // deletes any folder of that name, so distinct names keep the parallel saves
                    // apart.
                    foreach (var scene in ScenesCollection)
                    {
                        var newName = scene.Model.SceneName;
                        foreach (var other in ScenesCollection)
                        {
                            if (other.Model.SceneName == newName && scene != other)
                            {
                                other.Model.SceneName += "- Copie";
                            }
                        }
                    }
                    // CurrentCache is read after SetNewCache, so the settings and every scene are
                    // written to whichever folder that call leaves current.
                    CacheManager.SetNewCache();
                    MainSettings.Save(CacheManager.CurrentCache);
                    Parallel.ForEach(ScenesCollection, (scene, loopState) =>
                    {
                        scene.Save(CacheManager.CurrentCache);
                    });
                    // errorMsg is only set by validation, so after a successful validation this is
                    // always true. Exceptions in Save fault the task, and the popup reports them.
                    if (string.IsNullOrEmpty(errorMsg))
                    {
                        // Disposes the old scenes and reloads the settings and scenes from the
                        // folder just written, so the models point at the saved files.
                        Unload();

                        CurrentFolder = CacheManager.CurrentCache;

                        MainSettings.Load(CurrentFolder);
                        Load(CurrentFolder);
                    }
                }
            }).ContinueWith(delegate(Task task)
            {
                // Flatten gives a single-level AggregateException, and its InnerException is the
                // first error thrown by the task.
                if (task.IsFaulted)
                    errorMsg = task.Exception.Flatten().InnerException.Message;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ErrorMsg = string.IsNullOrEmpty(errorMsg) ? "Sauvegarde effectuée" : errorMsg;
                    PopupIsOpen = true;
                    IsLoading = false;
                    PopupBackground = (SolidColorBrush)new BrushConverter().ConvertFrom("#EEC5D0B9");
                    TextColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF698200");
                    // The timer ticks on the dispatcher thread and stops itself on its first tick,
                    // so the popup closes once, three seconds later.
                    var timer = new DispatcherTimer();
                    timer.Interval = new TimeSpan(0, 0, 0, 3);
                    timer.Tick += (sender, args) =>
                    {
                        timer.Stop();
                        PopupIsOpen = false;
                    };
                    timer.Start();
                });
            });
        }

        /// <summary>
        /// Runs when the license is refreshed, and reloads the scenes so Load reads SceneLimit and
        /// PoiPerScene again. Unlike Unload, it clears the collection directly on the calling
        /// thread.
        /// </summary>
        private void RefreshApp(object sender, EventArgs eventArgs)
        {
            foreach (var scene in ScenesCollection)
            {
                scene.DeleteEvent -= SceneOnDeleteEvent;
                scene.Dispose();
            }
            ScenesCollection.Clear();
            Load(CurrentFolder);
        }

        private void OnAddScene()
        {
            // New scenes are refused once SceneLimit is reached.
            if (ScenesCollection.Count < App.MediaSceneRights.RightDetail.SceneLimit)
            {
                var newScene = new SceneViewModel
                {
                    Model = new SceneModel
                    {
                        SceneDirectory = @"C:\ProgramData\Bellabex\MediaScene" + "\\" + "Default",
                    },
                    Limit = App.MediaSceneRights.RightDetail.PoiPerScene,
                };
                // New scenes are named "Default", with "1" appended for each clash in a single
                // pass over the list. SceneDirectory stays the same fixed path whatever the final
                // name is.
                newScene.Model.SceneName = "Default";
                foreach (var scene in ScenesCollection)
                {
                    if (scene.Model.SceneName == newScene.Model.SceneName)
                    {
                        newScene.Model.SceneName += "1";
                    }
                }
                newScene.DeleteEvent += SceneOnDeleteEvent;
                ScenesCollection.Add(newScene);
                CurrentScene = newScene;
            }
            else
            {
                Dymbrary.UiElements.BellatixMessageBox.Show($"Avec votre licence actuelle, vous ne pouvez pas créér plus de {App.MediaSceneRights.RightDetail.SceneLimit} scène(s)\n" +
                                                "Veuillez contacter Bellabex si vous voulez en créér plus");
            }
        }

        private void OnClose()
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Shows the main screen and deselects the scene. CurrentScene is cleared last, and null
        /// skips the setter's scene-specific styling.
        /// </summary>
        private void MainSettingsOnTouch()
        {
            MainSettings.ButtonState = EButtonState.Pressed;
            RectangleColor = (SolidColorBrush) new BrushConverter().ConvertFrom("#FFFFFFFF");
            MainScreenDisplayed = true;
            CurrentScene = null;
        }

        /// <summary>
        /// Removes the scene and selects the first remaining one, which also hides the main screen
        /// through the CurrentScene setter; with none left, no scene is current.
        /// </summary>
        private void SceneOnDeleteEvent(Object sender, EventArgs eventArgs)
        {
            var scene = (SceneViewModel) sender;
            scene.DeleteEvent -= SceneOnDeleteEvent;
            ScenesCollection.Remove(scene);
            if (ScenesCollection.Count > 0)
            {
                CurrentScene = ScenesCollection[0];
            }
            else
            {
                CurrentScene = null;
            }
        }
    }
}
