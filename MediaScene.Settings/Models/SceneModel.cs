using Dymbrary.ViewModels;
using System.Windows;
using System.Windows.Resources;

namespace MediaScene.Settings.Models
{
    public class SceneModel : BaseViewModel
    {
        /// <summary>
        /// A new scene reports "Default" as its name until a name is set, while the directory
        /// starts null and the background has no media yet.
        /// </summary>
        private string _sceneName = "Default";
        private string _sceneDirectory;
        private Background _sceneBackground = new ImageBackground();

        public string SceneName
        {
            get { return _sceneName; }
            // Every set raises the change notification, even when the value is unchanged, so bound
            // screens refresh on each assignment.
            set { _sceneName = value; OnPropertyChanged(nameof(SceneName)); }
        }

        public string SceneDirectory
        {
            get { return _sceneDirectory; }
            set
            {
                _sceneDirectory = value;
                OnPropertyChanged(nameof(SceneDirectory));
            }
        }

        public Background SceneBackground
        {
            get { return _sceneBackground; }
            set { _sceneBackground = value; OnPropertyChanged(nameof(SceneBackground)); }
        }

        public SceneModel() { }
    }
    /// <summary>
    /// Declaration order gives Pressed the value 0 and Default 1.
    /// </summary>
    public enum EButtonState
    {
        Pressed,
        Default
    }
}
