/*
 * Shows a splash window with the running assembly's four-part version. The window is created on
 * the first GetInstance call and reused afterwards.
 */
using System;
using System.Windows;

namespace MediaScene.Core
{
    /// <summary>
    /// Logique d'interaction pour SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        public static readonly DependencyProperty VersionProperty = DependencyProperty.Register(
          "Version", typeof(string), typeof(SplashScreen), new PropertyMetadata(default(string)));

        private static SplashScreen _instance;

        public string Version
        {
            get { return (string)GetValue(VersionProperty); }
            set { SetValue(VersionProperty, value); }
        }

        /// <summary>
        /// The lazy check means only the first call builds a window. Later calls return the same
        /// object.
        /// </summary>
        public static SplashScreen GetInstance()
        {
            if (_instance == null)
            {
                _instance = new SplashScreen(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            }
            return _instance;
        }

        /// <summary>
        /// The private constructor forces creation through GetInstance. Version is set after
        /// InitializeComponent so the XAML can bind to the dependency property.
        /// </summary>
        private SplashScreen(string version)
        {
            InitializeComponent();
            Version = version;
        }
    }
}
