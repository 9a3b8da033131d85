using System.Collections.Generic;
using System.Windows.Input;
using Prism.Commands;

namespace MediaScene.Lite.ViewModels
{
    /// <summary>
    /// A point of interest of images: Source is the image shown.
    /// </summary>
    public class SlideShowViewModel : PoiViewModel
    {
        public List<string> Images { get; set; }

        /// <summary>
        /// The preview of each image, in the same order.
        /// </summary>
        public List<string> Previews { get; set; }

        public ICommand NextCommand { get; }
        public ICommand ShowImageCommand { get; }

        public SlideShowViewModel()
        {
            NextCommand = new DelegateCommand(() =>
            {
                if (Images.Count > 0)
                    Source = Images[(Images.IndexOf(Source) + 1) % Images.Count];
            });
            ShowImageCommand = new DelegateCommand<string>(image => Source = image);
        }
    }
}
