using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Dymbrary.ViewModels;
using MediaScene.Core.Model;
using MediaScene.Core.Utils;
using Prism.Commands;

namespace MediaScene.Lite.ViewModels
{
    /// <summary>
    /// One scene as shown: its background and a view model per point of interest, of which one at
    /// a time is open, in the scene or full screen.
    /// </summary>
    public class SceneViewModel : BaseViewModel
    {
        private string _background;
        private PoiViewModel _fullscreenPoi;

        public string Background
        {
            get { return _background; }
            set
            {
                _background = value;
                OnPropertyChanged("Background");
            }
        }

        public ObservableCollection<PoiViewModel> Pois { get; } = new ObservableCollection<PoiViewModel>();

        /// <summary>
        /// The point of interest shown full screen, or null.
        /// </summary>
        public PoiViewModel FullscreenPoi
        {
            get { return _fullscreenPoi; }
            set
            {
                _fullscreenPoi = value;
                OnPropertyChanged("FullscreenPoi");
            }
        }

        /// <summary>
        /// Set by the Scene view; run before this scene is replaced.
        /// </summary>
        public ICommand UnloadMediaElement { get; set; }

        public void LoadDatas(Scene scene)
        {
            Background = scene.BackgroundPath;
            foreach (var poi in scene.PointsOfInterest)
            {
                PoiViewModel viewModel;
                if (poi.MediaType == EMediaType.Video)
                {
                    var video = poi.MediaPaths.FirstOrDefault();
                    viewModel = new VideoViewModel { Source = video, Preview = video == null ? null : poi.GetPreviewFile(video) };
                }
                else
                {
                    viewModel = new SlideShowViewModel
                    {
                        Images = poi.MediaPaths,
                        Previews = poi.MediaPaths.Select(poi.GetPreviewFile).ToList(),
                        Source = poi.MediaPaths.FirstOrDefault()
                    };
                }

                viewModel.Position = poi.Position;
                viewModel.Label = poi.Name;
                viewModel.Color = poi.Color;
                viewModel.Size = poi.Size;
                viewModel.SelectionChanged = new DelegateCommand(() => Open(viewModel));
                viewModel.CloseCommand = new DelegateCommand(() => Close(viewModel));
                viewModel.FullscreenCommand = new DelegateCommand(() =>
                {
                    // Medium stops the media in the scene while it plays full screen.
                    viewModel.State = EPoiState.Medium;
                    FullscreenPoi = viewModel;
                });
                Pois.Add(viewModel);
            }
        }

        /// <summary>
        /// Closes every open point of interest, so the scenes may switch again.
        /// </summary>
        public void CloseAll()
        {
            foreach (var poi in Pois.Where(poi => poi.IsSelected).ToList())
                Close(poi);
        }

        private void Open(PoiViewModel poi)
        {
            foreach (var other in Pois.Where(other => other != poi && other.IsSelected).ToList())
                Close(other);
            poi.OnSelected();
            ConfigManager.IsSwitchable = false;
        }

        private void Close(PoiViewModel poi)
        {
            if (FullscreenPoi == poi)
                FullscreenPoi = null;
            poi.OnUnselected();
            ConfigManager.IsSwitchable = !Pois.Any(other => other.IsSelected);
        }
    }
}
