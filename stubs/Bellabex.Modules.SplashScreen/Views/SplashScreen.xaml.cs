// Stand-in for the maker's splash screen window (see SplashScreen.xaml).
using Bellabex.Modules.SplashScreen.ViewModels;

namespace Bellabex.Modules.SplashScreen.Views
{
    public partial class SplashScreen
    {
        public SplashScreen()
        {
            InitializeComponent();
        }

        public AbstractSplashScreenViewModel ViewModel
        {
            get { return DataContext as AbstractSplashScreenViewModel; }
            set { DataContext = value; }
        }
    }
}
