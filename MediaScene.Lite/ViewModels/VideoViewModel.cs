namespace MediaScene.Lite.ViewModels
{
    /// <summary>
    /// A point of interest of one video: Source is the video.
    /// </summary>
    public class VideoViewModel : PoiViewModel
    {
        public string Preview { get; set; }
    }
}
