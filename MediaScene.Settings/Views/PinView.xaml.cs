/*
 * Lets a pin be dragged by mouse or touch inside the scene area, and shows whether it is selected.
 * A press stores the pointer point and the pin's position. Each move sets the model's PosX and
 * PosY to that position plus the pointer offset, clamped to the area. Release ends the drag, as
 * does leaving the pin when it sits at a limit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MediaScene.Settings.ViewModels;

namespace MediaScene.Settings.Views
{
	/// <summary>
	/// Interaction logic for PinView.xaml
	/// </summary>
	public partial class PinView : UserControl
	{
		/// <summary>
		/// Pointer offset from the press point during a drag, reset to zero when the drag ends.
		/// </summary>
		private double _deltaX = 0;
		private double _deltaY;
		private bool _moving = false; 
		private Point _originMouse;
		/// <summary>
		/// Pin position in the model at the press, the base to which each offset is added.
		/// </summary>
		private Point _originPos = new Point(0,0);

		public PinView()
		{
			this._deltaY = 0;
			InitializeComponent();
			// The current pin shows in the Selected state.
			this.DataContextChanged += (sender, args) =>
			{
				if (!(args.NewValue is PinViewModel viewModel))
					return;
				// Each new view model gets its own handler, so the visual state follows later
				// changes to IsSelected.
				viewModel.PropertyChanged += (model, e) =>
				{
					if (e.PropertyName == "IsSelected")
						this.ShowSelection(viewModel);
				};
				this.ShowSelection(viewModel);
			};
		}

		private void ShowSelection(PinViewModel viewModel)
		{
			// Switches Calque_1 between its Selected and Default visual states, with transitions.
			VisualStateManager.GoToElementState(this.Calque_1, viewModel.IsSelected ? "Selected" : "Default", true);
		}

		public PinViewModel ViewModel
		{
			get { return (PinViewModel)this.DataContext; }
			set { this.DataContext = value; }
		}

		private void MoveStarted(Point position)
		{
			this._originMouse = position;
			this._originPos = new Point(this.ViewModel.Model.PosX, this.ViewModel.Model.PosY);
			this._moving = true;
		}

		private void MoveDelta(Point position)
		{
			if (this._moving)
			{
				this._deltaX = position.X - this._originMouse.X;
				this._deltaY = position.Y - this._originMouse.Y;

				// X is the pin's horizontal centre, kept from half its width to AWidth minus half
				// its width. With a width of 40 and an AWidth of 800 the range is 20 to 780, so an
				// origin of 100 dragged by -90 is set to 20. Inside the range, offsets of 1 or
				// less leave the position as it is.
				if (this._originPos.X + this._deltaX < this.ActualWidth / 2)
					this.ViewModel.Model.PosX = this.ActualWidth / 2;
				else if (this._originPos.X + this._deltaX > this.ViewModel.AWidth - this.ActualWidth / 2)
					this.ViewModel.Model.PosX = this.ViewModel.AWidth - this.ActualWidth / 2;
				else if (Math.Abs(this._deltaX) > 1)
					this.ViewModel.Model.PosX = this._originPos.X + this._deltaX;

				// Y is kept from the pin's height up to AHeight. With a height of 50 and an
				// AHeight of 600 the range is 50 to 600.
				if (this._originPos.Y + this._deltaY < this.ActualHeight)
					this.ViewModel.Model.PosY = this.ActualHeight;
				else if (this._originPos.Y + this._deltaY > this.ViewModel.AHeight)
					this.ViewModel.Model.PosY = this.ViewModel.AHeight;
				else if (Math.Abs(this._deltaY) > 1)
					this.ViewModel.Model.PosY = this._originPos.Y + this._deltaY;
			}
		}

		private void MoveCompleted()
		{
			this._moving = false;
			this._deltaX = 0;
			this._deltaY = 0;
		}

		private void PinView_OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			// GetPosition(null) gives window coordinates, and touch also measures against the main
			// window, so the start and move points share one frame.
			this.MoveStarted(e.GetPosition(null));
		}

		private void PinView_OnMouseMove(object sender, MouseEventArgs e)
		{
			this.MoveDelta(e.GetPosition(null));
		}

		private void PinView_OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			this.MoveCompleted();
		}

		private void PinView_OnMouseLeave(object sender, MouseEventArgs e)
		{
			this.MoveDelta(e.GetPosition(null));
			// The drag ends on leave only when the pin sits at a limit. Otherwise _moving stays
			// set and the next move over the pin continues it. Touch below does the same.
			if (this.ViewModel.Model.PosX <= this.ActualWidth / 2 || this.ViewModel.Model.PosY <= this.ActualHeight || this.ViewModel.Model.PosX >= this.ViewModel.AWidth - this.ActualWidth / 2 || this.ViewModel.Model.PosY >= this.ViewModel.AHeight)
			{
				this.MoveCompleted();
			}
		}

		private void PinView_OnTouchDown(object sender, TouchEventArgs e)
		{
			this.MoveStarted(e.GetTouchPoint(Application.Current.MainWindow).Position);
		}

		private void PinView_OnTouchMove(object sender, TouchEventArgs e)
		{
			this.MoveDelta(e.GetTouchPoint(Application.Current.MainWindow).Position);
		}

		private void PinView_OnTouchUp(object sender, TouchEventArgs e)
		{
			this.MoveCompleted();
		}

		private void PinView_OnTouchLeave(object sender, TouchEventArgs e)
		{
			this.MoveDelta(e.GetTouchPoint(Application.Current.MainWindow).Position);
			if (this.ViewModel.Model.PosX <= this.ActualWidth / 2 || this.ViewModel.Model.PosY <= this.ActualHeight || this.ViewModel.Model.PosX >= this.ViewModel.AWidth - this.ActualWidth / 2 || this.ViewModel.Model.PosY >= this.ViewModel.AHeight)
			{
				this.MoveCompleted();
			}
		}
	}
}
