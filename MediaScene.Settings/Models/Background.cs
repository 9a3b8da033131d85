/*
 * Keeps the path of a scene's background media and raises PropertyChanged each time the path is
 * set. The two empty subclasses only record whether that path was taken as an image or as a video.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MediaScene.Settings.Models
{
	public class Background : INotifyPropertyChanged
    {
        private string _mediaPath;
        public string MediaPath
        {
            get => _mediaPath; 
            set {
                _mediaPath = value;
                OnPropertyChanged(nameof(MediaPath));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ImageBackground: Background
    {}

    public class VideoBackground: Background
    {}
}
