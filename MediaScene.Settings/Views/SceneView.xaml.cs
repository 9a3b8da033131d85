using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using MediaScene.Settings.ViewModels;

namespace MediaScene.Settings.Views
{
	/// <summary>
	/// Interaction logic for SceneView.xaml
	/// </summary>
	public partial class SceneView : UserControl
	{
		public SceneView()
		{
			this.InitializeComponent();
			// Render priority lets layout run first, so Background has a size. It is skipped when
			// hidden or without a view model.
			this.Dispatcher.BeginInvoke(DispatcherPriority.Render, ((Action)(() =>
			{
				if(this.Visibility == Visibility.Visible && Background != null && ViewModel != null)
					ViewModel.Refresh(Background.ActualWidth, Background.ActualHeight);
			})));
		}

		public SceneViewModel ViewModel
		{
			get { return (SceneViewModel)this.DataContext; }
			set { this.DataContext = value; }
		}

		private void bgMovie_TargetUpdated(object sender, DataTransferEventArgs e)
		{
			// New content may not be measured yet. This polls every 100 ms until the width is
			// non-zero, refreshes once and stops. While the width stays 0 it keeps polling, and
			// each update starts another timer. When the scene is left (no view model, as when
			// the main settings are shown) it stops.
			this.Background.Dispatcher.BeginInvoke(DispatcherPriority.Render, ((Action)(() =>
			{
				var timer = new DispatcherTimer();
				timer.Interval = new TimeSpan(0,0,0,0,100);
				timer.Tick += (tickSender, tickArgs) =>
				{
					this.Background.Dispatcher.Invoke(() =>
					{
						if (ViewModel == null)
							timer.Stop();
						else if (this.Background.ActualWidth != 0)
						{
							ViewModel.Refresh(this.Background.ActualWidth, this.Background.ActualHeight);
							timer.Stop();
						}
					});
				};
				timer.Start();
			})));
		}
	}
}
