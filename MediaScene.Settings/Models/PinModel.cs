/*
 * Holds one pin's position, size, name, folder, target type and colour, and raises a change
 * notification on every set. Setting Color also parses the hex text into a brush stored in
 * ConvertedColor. Setting TargetType recomputes IsImageMedia.
 */
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Dymbrary.ViewModels;

namespace MediaScene.Settings.Models
{
	public class PinModel : BaseViewModel
    {
        /// <summary>
        /// Both coordinates start at -1 until a caller assigns them; SceneViewModel.OnAddPin sets
        /// them to the centre of the displayed area.
        /// </summary>
        private double _posX = -1;
        private double _posY = -1;
        private string _color;
        private SolidColorBrush _convertedColor;
        private int _size;
        private string _name;
        private string _pinDirectory;
        private string _targetType;
        /// <summary>
        /// True by default, so a pin whose TargetType is never set counts as an image.
        /// </summary>
        private bool _isImageMedia = true;

        public PinModel()
        {
            // Goes through the Color setter, so ConvertedColor starts as an opaque white brush
            // rather than null.
            Color = "#ffffff";
        }

        public double PosX
        {
            get => _posX;
            set
            {
                _posX = value;
                OnPropertyChanged("PosX");
            }
        }

        public double PosY
        {
            get => _posY;
            set
            {
                _posY = value;
                OnPropertyChanged("PosY");
            }
        }

        public string Color
        {
            get => _color; 
            set {
                _color = value;
                OnPropertyChanged("Color");
                // A null text is stored and notified, but ConvertedColor keeps its previous brush.
                if (_color == null)
                {
                    return;
                }

                // Text of a valid length but with non-hex characters makes the converter throw;
                // the exception is swallowed, so ConvertedColor again keeps its old brush.
                try
                {
                    // Four shapes are accepted: "#RRGGBB" and "RRGGBB" get full alpha "FF" put in
                    // front, while "#AARRGGBB" and "AARRGGBB" are used as they are. For example
                    // "ff0000" becomes "#FFff0000", which is opaque red. Any other length leaves
                    // ConvertedColor unchanged.
                    if (_color.StartsWith("#"))
                    {
                        if (_color.Length == 7)
                        {
                            ConvertedColor = new BrushConverter().ConvertFrom(("#FF" + _color.Substring(1))) as SolidColorBrush;
                        }
                        else if (_color.Length == 9)
                        {
                            ConvertedColor = new BrushConverter().ConvertFromString(_color) as SolidColorBrush;
                        }
                    }
                    else
                    {
                        if (_color.Length == 8)
                        {
                            ConvertedColor = new BrushConverter().ConvertFromString("#" + _color) as SolidColorBrush;
                        }else if (_color.Length == 6)
                        {
                            ConvertedColor = new BrushConverter().ConvertFromString("#FF" + _color) as SolidColorBrush;
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// The brush that the Color setter converted last.
        /// </summary>
        public SolidColorBrush ConvertedColor
        {
            get => _convertedColor;
            set
            {
                _convertedColor = value;
                OnPropertyChanged("ConvertedColor");
            }
        }

        public int Size
        {
            get => _size; 
            set
            {
                _size = value; 
                OnPropertyChanged("Size");
            }
        }

        public string Name
        {
            get => _name; 
            set
            {
                _name = value; 
                OnPropertyChanged("Name");
            }
        }

        public string PinDirectory
        {
            get => _pinDirectory; 
            set
            {
                _pinDirectory = value; 
                OnPropertyChanged("PinDirectory");
            }
        }

        public string TargetType
        {
            get => _targetType;
            set
            {
                _targetType = value;
                // The test runs after the field is assigned, so IsImageMedia follows the new
                // value; only the exact, case-sensitive text "Image" gives true.
                IsImageMedia = TargetType == "Image";
                OnPropertyChanged("TargetType");
            }
        }
        public bool IsImageMedia
        {
            get => _isImageMedia;
            set
            {
                _isImageMedia = value;
                OnPropertyChanged("IsImageMedia");
            }
        }
    }
}
