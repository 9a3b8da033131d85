/*
 * Code-behind for the main settings panel: clicking either of its two toggles flips IsClosable or
 * IsLogoHidden on the MainSettingsViewModel held in DataContext.
 */
using MediaScene.Settings.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MediaScene.Settings.Views
{
	/// <summary>
	/// Interaction logic for MainSettingsView.xaml
	/// </summary>
	public partial class MainSettingsView : UserControl
	{
		public MainSettingsView()
		{
			this.InitializeComponent();
			
		}

		/// <summary>
		/// The as-cast yields null when DataContext is unset or of another type, and both handlers
		/// then do nothing.
		/// </summary>
		public MainSettingsViewModel ViewModel { get { return this.DataContext as MainSettingsViewModel; } }

		private void IsClosable_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.ViewModel != null)
				this.ViewModel.IsClosable = !this.ViewModel.IsClosable;
		}

		private void IsLogoHidden_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.ViewModel != null)
				this.ViewModel.IsLogoHidden = !this.ViewModel.IsLogoHidden;
		}

	}
}
