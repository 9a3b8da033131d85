using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using MediaScene.Settings.ViewModels;

namespace MediaScene.Settings.Views
{
	/// <summary>
	/// Interaction logic for ImageMediaView.xaml
	/// </summary>
	public partial class ImageMediaView : UserControl
	{
		public ImageMediaView()
		{
			this.InitializeComponent();

			this.Loaded += OnLoaded;
			this.Unloaded += OnUnloaded;
		}
				
		public ImageMediaViewModel ViewModel
		{
			// This is null when DataContext is another type. The handlers below rely on it outside
			// design mode.
			get { return this.DataContext as ImageMediaViewModel; }
		}

		private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
		{
			// The designer supplies no view model, nor does a view whose image was removed from
			// its list, since its DataContext is then disconnected.
			if (!DesignerProperties.GetIsInDesignMode(this) && this.ViewModel != null)
			{
				this.ViewModel.DeleteEvent -= this.ViewModelOnDeleteEvent;
				this.Dispose();
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				// Paired with the removal on Unloaded. A control that loads again subscribes
				// again.
				this.ViewModel.DeleteEvent += this.ViewModelOnDeleteEvent;
			}
		}

		private void ViewModelOnDeleteEvent(object sender, EventArgs eventArgs)
		{
			// Removing a handler that is not attached does nothing, so this path and Unloaded can
			// both run. The sender is used, as the pin may already have removed the image from
			// its list and so disconnected this view's DataContext.
			((ImageMediaViewModel)sender).DeleteEvent -= this.ViewModelOnDeleteEvent;
			this.Dispose();
		}

		/// <summary>
		/// Does nothing off the UI thread. On it, Invoke runs inline. The stream is closed only for
		/// a BitmapImage that has a StreamSource.
		/// </summary>
		private void Dispose()
		{
			if (this.Dispatcher.CheckAccess())
				this.Dispatcher.Invoke(()=>{
					if (Image != null)
					{
						var bitmapImage = Image.Source as BitmapImage;
						if (bitmapImage != null && Image.Source != null && bitmapImage.StreamSource != null)
						{
							bitmapImage.StreamSource.Dispose();
							Image.Source = null;
						}
						// Dropping the reference makes later calls skip the block.
						Image = null;
					}
				});
		}
	}
}
