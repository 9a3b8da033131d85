using System.Runtime.Serialization.Json;
using System.Windows;

namespace TestVlc
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The markup declares no content, so this window shows nothing of its own.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
