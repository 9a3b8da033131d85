/*
 * Declares a user control whose watermark text is the WaterMarkText dependency property, so XAML
 * can set it or bind it. The text is null until something assigns a value.
 */
using System.Windows;
using System.Windows.Controls;

namespace MediaScene.Core
{
    /// <summary>
    /// Logique d'interaction pour WaterMark.xaml
    /// </summary>
    public partial class WaterMark : UserControl
    {
        public static readonly DependencyProperty WaterMarkTextProperty = DependencyProperty.Register(
          "WaterMarkText", typeof(string), typeof(WaterMark), new PropertyMetadata(default(string)));

        public string WaterMarkText
        {
            get { return (string)GetValue(WaterMarkTextProperty); }
            set { SetValue(WaterMarkTextProperty, value); }
        }

        public WaterMark()
        {
            InitializeComponent();
        }
    }
}
