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
    /// Logique d'interaction pour DeleteButton.xaml
    /// </summary>
    public partial class DeleteButton : UserControl
    {
        public DeleteButton()
        {
            InitializeComponent();
        }
    }
}
