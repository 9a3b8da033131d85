/*
 * Holds the bindable state of one point of interest shown on a scene: position, label, colour,
 * source, stacking order, selection flags and the commands the views bind to. Each settable
 * property except Size raises PropertyChanged with its own name, and PoiView, VideoView and
 * SlideShowView watch for "State". OnSelected and OnUnselected move the item between its selected
 * and unselected states together with its ZIndex, and subclasses may extend them.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using Dymbrary.ViewModels;
using MediaScene.Core.Interfaces;
using MediaScene.Core.Model;
using Dymbrary.Extensions;

namespace MediaScene.Lite.ViewModels
{
    public abstract class PoiViewModel : BaseViewModel, IPoi
    {
        private Point _position;

        
        /// <summary>
        /// Watched by the views: Unselected maps to the small layout and stops the presenter video,
        /// while other values map to the larger layout.
        /// </summary>
        private EPoiState _state;

        
        private string _label;

        
        private int _zIndex;

        
        private bool _isSelected;


        private string _source;

        
        private string _color;

        
        private ICommand _selectionChanged;

        
        private ICommand _closeCommand;


        public int ZIndex
        {
            get { return _zIndex; }
            set
            {
                _zIndex = value;
                OnPropertyChanged("ZIndex");
            }
        }

        public Point Position
        {
            get { return _position; }
            set
            {
                _position = value;
                OnPropertyChanged("Position");
            }
        }

        public EPoiState State
        {
            get { return _state; }
            set
            {
                _state = value;
                OnPropertyChanged("State");
            }
        }

        public string Label
        {
            get { return _label; }
            set
            {
                _label = value;
                OnPropertyChanged("Label");
            }
        }

        public string Color
        {
            get { return _color; }
            set
            {
                _color = value;
                OnPropertyChanged("Color");
            }
        }

        /// <summary>
        /// Builds a new brush on every read. A null or empty colour is replaced in the field by the
        /// fixed fallback string, so Color returns that string from then on.
        /// </summary>
        public SolidColorBrush ConvertedColor
        {
            get
            {
                if (_color.IsNullOrEmpty())
                {
                    _color = "#000000";
                }
                return new BrushConverter().ConvertFromString(_color) as SolidColorBrush;
            }
        }

        /// <summary>
        /// Plain auto-property, so changing it raises no notification.
        /// </summary>
        public int Size { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public ICommand SelectionChanged
        {
            get { return _selectionChanged; }
            set
            {
                _selectionChanged = value;
                OnPropertyChanged("SelectionChanged");
            }
        }

        public ICommand CloseCommand
        {
            get { return _closeCommand; }
            set
            {
                _closeCommand = value;
                OnPropertyChanged("CloseCommand");
            }
        }


        #region fullscreen
        private ICommand _fullscreenCommand;

        public ICommand FullscreenCommand
        {
            get { return _fullscreenCommand; }
            set
            {
                _fullscreenCommand = value;
                OnPropertyChanged("FullscreenCommand");
            }
        }
#endregion

        public string Source
        {
            get { return _source; }
            set
            {
                _source = value;
                OnPropertyChanged("Source");
            }
        }

        /// <summary>
        /// Raises State and IsSelected only when they change, but always reassigns ZIndex, which
        /// lifts the selected item to 10 above unselected ones at 0.
        /// </summary>
        public virtual void OnSelected()
        {
            if (State != EPoiState.Selected)
            {
                State = EPoiState.Selected;
            }

            if (!IsSelected)
            {
                IsSelected = true;
            }

            ZIndex = 10;
        }

        /// <summary>
        /// Assigns all three values every time, so bindings are notified even when the item was
        /// already unselected; ZIndex 0 puts it back under any selected item at 10.
        /// </summary>
        public virtual void OnUnselected()
        {
            State = EPoiState.Unselected;


            IsSelected = false;
            ZIndex = 0;
        }
    }
}
