using System.Windows.Controls;

namespace MediaScene.Settings.Views
{
	/// <summary>
	/// Interaction logic for LicenseControl.xaml
	/// </summary>
	public partial class LicenseControl : UserControl
	{
		/// <summary>
		/// Holds only the licence buttons declared in XAML. There is no logic here.
		/// </summary>
		public LicenseControl()
		{
			this.InitializeComponent();
						
		}
	}
}
