/*
 * Holds one pin of a scene in the settings editor and moves it between memory and its folder on
 * disk. Load fills Model, Images and Video from a pin folder, and Save writes them back in the
 * same layout: config.xml, the media, and a Preview folder. Save copies each media path as it
 * stands, so CanSave, which checks that those files exist, is the check to pass first. On screen
 * the position is Model.PosX/PosY in pixels of an area AWidth × AHeight, while the file holds
 * fractions of that area. _relativeX/_relativeY keep the fractions until a size is known, and
 * Resize converts between the two.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Dymbrary.ViewModels;
using MediaScene.Settings.Models;
using Prism.Commands;

namespace MediaScene.Settings.ViewModels
{
    /// <summary>
    /// A pin of a scene: its model, its media (images, or one video, as TargetType says) and the
    /// folder that the player reads: config.xml, the media, and a Preview folder.
    /// </summary>
    public class PinViewModel : BaseViewModel
    {
        /// <summary>
        /// Load lower-cases each file's extension before looking it up here, so these entries must
        /// be lower case; files with any other extension are ignored.
        /// </summary>
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp" };
        private static readonly string[] VideoExtensions = { ".avi", ".mp4", ".mov", ".wmv", ".mpeg" };

        private double _aWidth;
        private double _aHeight;
        /// <summary>
        /// With no size and nothing loaded, RelativeX and RelativeY fall back to these values, so a
        /// new pin is saved at the centre.
        /// </summary>
        private double _relativeX = 0.5;
        private double _relativeY = 0.5;
        private string _errorMsg;
        private bool _isSelected;

        public event EventHandler DeleteEvent;

        public PinModel Model { get; set; }
        public ObservableCollection<ImageMediaViewModel> Images { get; } = new ObservableCollection<ImageMediaViewModel>();
        public VideoMediaViewModel Video { get; } = new VideoMediaViewModel();
        public ICommand DeleteCommand { get; }
        public ICommand AddImageCommand { get; }

        /// <summary>
        /// Width of the displayed area that PosX lies in, and that PinView keeps the pin inside.
        /// </summary>
        public double AWidth
        {
            get => _aWidth;
            set
            {
                _aWidth = value;
                OnPropertyChanged("AWidth");
            }
        }

        public double AHeight
        {
            get => _aHeight;
            set
            {
                _aHeight = value;
                OnPropertyChanged("AHeight");
            }
        }

        public string ErrorMsg
        {
            get => _errorMsg;
            set
            {
                _errorMsg = value;
                OnPropertyChanged("ErrorMsg");
            }
        }

        /// <summary>
        /// Whether this is the scene's current pin.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Model is not set here, and every method except Delete reads it, so it must be assigned
        /// first. AddImageCommand adds an empty slot with a null path, which CanSave reports until
        /// a picture is chosen.
        /// </summary>
        public PinViewModel()
        {
            DeleteCommand = new DelegateCommand(Delete);
            AddImageCommand = new DelegateCommand(() => AddImage(null));
        }

        /// <summary>
        /// Position as fractions of the displayed area, as the player reads them.
        /// </summary>
        private double RelativeX => AWidth > 0 ? Model.PosX / AWidth : _relativeX;
        /// <summary>
        /// For example, PosY 150 in an AHeight of 600 gives 0.25. While AHeight is 0, the stored
        /// fraction is returned instead of dividing by zero.
        /// </summary>
        private double RelativeY => AHeight > 0 ? Model.PosY / AHeight : _relativeY;

        public void Delete()
        {
            DeleteEvent?.Invoke(this, EventArgs.Empty);
        }

        public bool CanSave()
        {
            // ErrorMsg is cleared first, so the result reflects only this check. Each branch sets
            // at most one message, and an empty message means the pin can be saved.
            ErrorMsg = "";
            if (Model.TargetType == "Video")
            {
                // The not-filled flags are kept on the media view models, so the views can mark
                // each field that is missing.
                Video.VidNotFilled = string.IsNullOrEmpty(Video.VideoPath) || !File.Exists(Video.VideoPath);
                if (Video.VidNotFilled)
                    ErrorMsg = "Veuillez choisir une vidéo";
            }
            else if (Images.Count == 0)
            {
                ErrorMsg = "Veuillez ajouter au moins une image";
            }
            else
            {
                // Every image is flagged, not only the first one that is missing.
                foreach (var image in Images)
                    image.PicNotFilled = string.IsNullOrEmpty(image.PicturePath) || !File.Exists(image.PicturePath);
                if (Images.Any(image => image.PicNotFilled))
                    ErrorMsg = "Il reste des images à choisir";
            }

            return string.IsNullOrEmpty(ErrorMsg);
        }

        /// <summary>
        /// Reads a pin folder written by Save.
        /// </summary>
        public void Load(string dir)
        {
            // The pin is treated as Image when config.xml is absent or names any type other than
            // Video.
            Model.TargetType = "Image";
            var config = Path.Combine(dir, "config.xml");
            if (File.Exists(config))
            {
                // First throws if the file has no Poi element. A missing PosX or PosY becomes 0.5,
                // a missing Size 0, and a missing Color keeps the model's value. The invariant
                // culture matches Save, so "0.25" still parses under a culture that uses a decimal
                // comma.
                var poi = XDocument.Load(config).Descendants("Poi").First();
                _relativeX = double.Parse((string)poi.Element("PosX") ?? "0.5", CultureInfo.InvariantCulture);
                _relativeY = double.Parse((string)poi.Element("PosY") ?? "0.5", CultureInfo.InvariantCulture);
                Model.Size = int.Parse((string)poi.Element("Size") ?? "0");
                Model.Color = (string)poi.Element("Color") ?? Model.Color;
                Model.TargetType = (string)poi.Element("MediaType") == "Video" ? "Video" : "Image";
            }

            // GetFiles lists only files, so the Preview folder is skipped. Every image is added,
            // but only the first video in listing order is kept.
            foreach (var file in Directory.GetFiles(dir))
            {
                var extension = Path.GetExtension(file).ToLower();
                if (ImageExtensions.Contains(extension))
                    AddImage(file);
                else if (VideoExtensions.Contains(extension) && Video.VideoPath == null)
                    Video.VideoPath = file;
            }

            // The preview is the file in Preview with the same name minus its extension; clip.mp4,
            // for example, is matched by Preview/clip.png.
            var preview = Video.VideoPath == null ? null : PreviewOf(Video.VideoPath);
            if (preview != null)
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(preview);
                // OnLoad reads the whole file during EndInit, so the file is not held open
                // afterwards. Freeze makes the bitmap usable from any thread.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();
                bitmap.Freeze();
                Video.TargetBitmap = bitmap;
            }
        }

        /// <summary>
        /// Writes the pin's folder, named after it, in the scene folder: config.xml, the media of
        /// its type and a preview of each.
        /// </summary>
        public void Save(string sceneDir)
        {
            // CreateDirectory on Preview also creates the pin folder. The copies below overwrite
            // files of the same name.
            var dir = Path.Combine(sceneDir, Model.Name);
            var previewDir = Path.Combine(dir, "Preview");
            Directory.CreateDirectory(previewDir);

            // The position is written as fractions; for example, PosX 300 in an AWidth of 1200 is
            // written as "0.25".
            new XDocument(new XElement("Poi",
                new XElement("PosX", RelativeX.ToString(CultureInfo.InvariantCulture)),
                new XElement("PosY", RelativeY.ToString(CultureInfo.InvariantCulture)),
                new XElement("Size", Model.Size),
                new XElement("Color", Model.Color),
                new XElement("MediaType", Model.TargetType == "Video" ? "Video" : "Image"))).Save(Path.Combine(dir, "config.xml"));

            if (Model.TargetType == "Video")
            {
                File.Copy(Video.VideoPath, Path.Combine(dir, Path.GetFileName(Video.VideoPath)), true);
                if (Video.TargetBitmap != null)
                {
                    // The preview is encoded as PNG under the video's name, which is how PreviewOf
                    // finds it on the next Load.
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(Video.TargetBitmap));
                    using (var stream = File.Create(Path.Combine(previewDir, Path.GetFileNameWithoutExtension(Video.VideoPath) + ".png")))
                        encoder.Save(stream);
                }
            }
            else
            {
                // An image is its own preview.
                foreach (var image in Images)
                {
                    File.Copy(image.PicturePath, Path.Combine(dir, Path.GetFileName(image.PicturePath)), true);
                    // Each image is copied twice under the same name: once as the media and once
                    // into Preview.
                    File.Copy(image.PicturePath, Path.Combine(previewDir, Path.GetFileName(image.PicturePath)), true);
                }
            }
        }

        /// <summary>
        /// Points the pin and its media at its folder in the given scene folder.
        /// </summary>
        public void ChangeDir(string sceneDir)
        {
            // No file is moved here; only the paths are rewritten. Each keeps its file name, so
            // after Save into the same scene folder the paths point at the copies Save wrote.
            Model.PinDirectory = Path.Combine(sceneDir, Model.Name);
            foreach (var image in Images)
                image.PicturePath = Path.Combine(Model.PinDirectory, Path.GetFileName(image.PicturePath));
            if (Video.VideoPath != null)
                Video.VideoPath = Path.Combine(Model.PinDirectory, Path.GetFileName(Video.VideoPath));
        }

        /// <summary>
        /// Keeps the pin at the same place of the media when its displayed size changes.
        /// </summary>
        public void Resize(double mediaWidth, double mediaHeight, double actualWidth, double actualHeight)
        {
            // A zero or negative size, as before layout, would make the fractions below
            // meaningless, so the call is ignored.
            if (actualWidth <= 0 || actualHeight <= 0)
                return;

            // The fractions are read from the old size before AWidth and AHeight change. For
            // example, PosX 300 of 1200 gives 0.25, and with a new width of 800 PosX becomes 200.
            _relativeX = RelativeX;
            _relativeY = RelativeY;
            AWidth = actualWidth;
            AHeight = actualHeight;
            Model.PosX = _relativeX * actualWidth;
            Model.PosY = _relativeY * actualHeight;
        }

        /// <summary>
        /// This only unhooks the images' events; Images keeps its items.
        /// </summary>
        public void Dispose()
        {
            foreach (var image in Images)
                image.DeleteEvent -= ImageOnDeleteEvent;
        }

        /// <summary>
        /// Adding goes through the application's dispatcher and waits for it, so callers on other
        /// threads still change the bound collection on the UI thread. Application.Current must be
        /// set.
        /// </summary>
        private void AddImage(string path)
        {
            var image = new ImageMediaViewModel { PicturePath = path };
            image.DeleteEvent += ImageOnDeleteEvent;
            System.Windows.Application.Current.Dispatcher.Invoke(() => Images.Add(image));
        }

        /// <summary>
        /// The sender must be an ImageMediaViewModel hooked by AddImage. It is unhooked and removed
        /// from Images together.
        /// </summary>
        private void ImageOnDeleteEvent(object sender, EventArgs eventArgs)
        {
            var image = (ImageMediaViewModel)sender;
            image.DeleteEvent -= ImageOnDeleteEvent;
            Images.Remove(image);
        }

        /// <summary>
        /// Returns null when there is no Preview folder next to the media or no file in it matches.
        /// If several match, the first listed is used.
        /// </summary>
        private static string PreviewOf(string media)
        {
            var previewDir = Path.Combine(Path.GetDirectoryName(media), "Preview");
            return Directory.Exists(previewDir)
                ? Directory.GetFiles(previewDir).FirstOrDefault(file => Path.GetFileNameWithoutExtension(file) == Path.GetFileNameWithoutExtension(media))
                : null;
        }
    }
}
