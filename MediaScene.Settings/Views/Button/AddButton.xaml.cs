/*
 * Code-behind for a user control whose look and behavior come wholly from its XAML; the
 * constructor only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MediaScene.Settings.Views.Button
{
    /// <summary>
    /// Logique d'interaction pour AddButton.xaml
    /// </summary>
    public partial class AddButton : UserControl
    {
        public AddButton()
        {
            InitializeComponent();
        }
    }
}
