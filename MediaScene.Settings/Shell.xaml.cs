/*
 * Main window: it makes a new ShellViewModel its DataContext, runs that view model's Initialize
 * once the content is first rendered, and moves the window when it is dragged with the left mouse
 * button.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MediaScene.Core;
using MediaScene.Settings.ViewModels;

namespace MediaScene.Settings
{
	/// <summary>
	/// Shell.xaml 的交互逻辑
	/// </summary>
	public partial class Shell : Window
	{
		public Shell()
		{
			this.InitializeComponent();

			this.DataContext = new ShellViewModel();
			this.ContentRendered += this.OnRender;
			this.Title = "Mediascene - Configurateur";
		}

		public ShellViewModel ViewModel
		{
			get
			{
				return (ShellViewModel)this.DataContext;
			}
			set
			{
				this.DataContext = value;
			}
		}

		private void OnRender(object sender, EventArgs e)
		{
			this.ViewModel.Initialize();
		}

		private void Window_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove throws unless the left button is pressed, so presses of other buttons are
			// ignored.
			if (e.ChangedButton == MouseButton.Left)
			{
				this.DragMove();
			}
		}
	}
}
