// Stand-in for the maker's splash screen module: the state that the splash window shows, and
// the licence steps that a program's splash view model fills in.
using System;
using System.Collections.ObjectModel;
using Dymbrary.ViewModels;
using Prism.Commands;

namespace Bellabex.Modules.SplashScreen.ViewModels
{
    public abstract class AbstractSplashScreenViewModel : BaseViewModel
    {
        protected string _welcomeText;
        private ObservableCollection<ButtonViewModel> _buttonCollection;
        private string _iconSource;
        private string _backgroundSource;
        private string _licenseKey;
        private string _licenseStatus;
        private bool _connected;
        private bool _keyNeeded;
        private bool _isLoading;
        private bool _downloadPossible;
        private int _downloadProgress;
        private int _timerValue;
        private bool _timerVisible;
        private bool _licenseActive;

        public event EventHandler LaunchRequested;

        public string WelcomeText { get => _welcomeText; set { _welcomeText = value; OnPropertyChanged(); } }
        public ObservableCollection<ButtonViewModel> ButtonCollection { get => _buttonCollection; set { _buttonCollection = value; OnPropertyChanged(); } }
        public string IconSource { get => _iconSource; set { _iconSource = value; OnPropertyChanged(); } }
        public string BackgroundSource { get => _backgroundSource; set { _backgroundSource = value; OnPropertyChanged(); } }
        public string LicenseKey { get => _licenseKey; set { _licenseKey = value; OnPropertyChanged(); } }
        public string LicenseStatus { get => _licenseStatus; set { _licenseStatus = value; OnPropertyChanged(); } }
        public bool Connected { get => _connected; set { _connected = value; OnPropertyChanged(); } }
        public bool KeyNeeded { get => _keyNeeded; set { _keyNeeded = value; OnPropertyChanged(); } }
        public bool IsLoading { get => _isLoading; set { _isLoading = value; OnPropertyChanged(); } }
        public bool DownloadPossible { get => _downloadPossible; set { _downloadPossible = value; OnPropertyChanged(); } }
        public int DownloadProgress { get => _downloadProgress; set { _downloadProgress = value; OnPropertyChanged(); } }
        public int TimerValue { get => _timerValue; set { _timerValue = value; OnPropertyChanged(); } }
        public bool TimerVisible { get => _timerVisible; set { _timerVisible = value; OnPropertyChanged(); } }
        public bool LicenseActive { get => _licenseActive; set { _licenseActive = value; OnPropertyChanged(); } }

        public abstract void Initialize();
        public abstract void SubscribeLicense(string licenseKey);
        public abstract void UnSubscribeLicense();
        public abstract void CheckLicense();

        protected void OnLaunchRequested()
        {
            LaunchRequested?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A button of the splash screen: its text and what it does.</summary>
    public class ButtonViewModel
    {
        public ButtonViewModel(Action action, string content)
        {
            Command = new DelegateCommand(action);
            Content = content;
        }

        public System.Windows.Input.ICommand Command { get; }
        public string Content { get; }
    }
}
