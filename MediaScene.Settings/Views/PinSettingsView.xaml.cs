using System.Windows.Controls;

namespace MediaScene.Settings.Views
{
	/// <summary>
	/// Interaction logic for PinSettingsView.xaml
	/// </summary>
	public partial class PinSettingsView : UserControl
	{
		/// <summary>
		/// Holds only the reset button declared in XAML. There is no logic here.
		/// </summary>
		public PinSettingsView()
		{
			this.InitializeComponent();
		}
	}
}
