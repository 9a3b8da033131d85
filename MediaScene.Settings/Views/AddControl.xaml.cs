/*
 * WPF user control code-behind whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace MediaScene.Settings.Views
{
    public partial class AddControl : UserControl
    {
        public AddControl()
        {
            InitializeComponent();
        }
    }
}
