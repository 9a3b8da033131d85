/*
 * Code-behind for a button control that exposes ButtonContent, a string dependency property its
 * markup and users can bind for the label.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MediaScene.Settings.Views.Button
{
    /// <summary>
    /// Logique d'interaction pour LabelButton.xaml
    /// </summary>
    public partial class LabelButton : UserControl
    {
        /// <summary>
        /// Registered as "ButtonContent" with a default of null; the CLR wrapper only calls
        /// GetValue and SetValue, so bindings and styles that bypass it behave the same.
        /// </summary>
        public static readonly DependencyProperty ButtonContentProperty = DependencyProperty.Register("ButtonContent", typeof(string), typeof(LabelButton), new PropertyMetadata(null));
        public string ButtonContent
        {
            get { return (string)GetValue(ButtonContentProperty); }
            set { SetValue(ButtonContentProperty, value); }
        }

        public LabelButton()
        {
            InitializeComponent();
        }
    }
}
