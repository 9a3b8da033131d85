/*
 * Lets the user pick a video file and shows one of its frames as a preview. Browsing sets
 * VideoPath, builds the preview and sets HasChanged. RunPreview reads a frame through an Emgu CV
 * capture, and DisplayImage turns that GDI bitmap into a WPF BitmapImage stored in TargetBitmap.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Emgu.CV.CvEnum;
using Microsoft.Win32;
using Prism.Commands;
using Dymbrary.Utils;
using MediaScene.Core.Utils;
using Dymbrary.ViewModels;
using Dymbrary.UiElements;

namespace MediaScene.Settings.ViewModels
{
	public class VideoMediaViewModel : BaseViewModel
    {
        private string _videoPath;
        private bool _vidNotFilled;
        private BitmapImage _targetBitmap;

        public string VideoPath
        {
            get => _videoPath;
            set
            {
                _videoPath = value;
                OnPropertyChanged("VideoPath");
            }
        }
        public bool VidNotFilled
        {
            get => _vidNotFilled;
            set
            {
                _vidNotFilled = value;
                OnPropertyChanged("VidNotFilled");
            }
        }
        public BitmapImage TargetBitmap
        {
            get => _targetBitmap;
            set
            {
                _targetBitmap = value;
                OnPropertyChanged("TargetBitmap");
            }
        }
        public ICommand BrowseCommand { get; set; }

        public VideoMediaViewModel()
        {
            BrowseCommand = new DelegateCommand<object>(OnBrowse);
        }

        private void OnBrowse(object obj)
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                DefaultExt = ".avi",
                Filter = "Video files (*.avi,*.mpeg,*.mp4,*.mov, *.wmv)|*.avi;*.mpeg;*.mp4;*.mov; *.wmv|All files (*.*)|*.*"
            };
            if (dialog.ShowDialog() == true)
            {
                this.VideoPath = dialog.FileName; 
                RunPreview();
                // Set only here, and never reset anywhere in this class.
                HasChanged = true;
            }
        }

        public bool HasChanged { get; set; }

        public void RunPreview()
        {
            // A null path does nothing; errors while opening or reading the video are shown in a
            // message box.
            if (this.VideoPath != null)
            {
                try
                {
                    using (Emgu.CV.Capture capture = new Emgu.CV.Capture(this.VideoPath))
                    {
                        var frameCount = capture.GetCaptureProperty(CAP_PROP.CV_CAP_PROP_FRAME_COUNT);
                        // Seeks to frame 250 in videos longer than 300 frames and to frame 25
                        // otherwise; a 200-frame clip, for example, previews frame 25.
                        capture.SetCaptureProperty(CAP_PROP.CV_CAP_PROP_POS_FRAMES, frameCount > 300 ? 250 : 25);
                        // Requests a 320x240 frame size; if Grab fails to read a frame, no preview
                        // is shown and TargetBitmap keeps its previous image.
                        capture.SetCaptureProperty(CAP_PROP.CV_CAP_PROP_FRAME_HEIGHT, 240);
                        capture.SetCaptureProperty(CAP_PROP.CV_CAP_PROP_FRAME_WIDTH, 320);
                        if (capture.Grab())
                        {
                            DisplayImage(capture.RetrieveBgrFrame().ToBitmap());
                        }
                    }
                }
                catch (Exception e)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show($"Erreur lors de la copie de faire une preview de la video : {e}", "Erreur",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    });
                }
            }
        }

        public void DisplayImage(System.Drawing.Bitmap bitmap)
        {
            try
            {
                BitmapImage bitmapImage = new BitmapImage();
                using (var ms = new MemoryStream())
                {
                    // The bitmap is encoded to PNG in memory. OnLoad makes EndInit read the whole
                    // stream at once, so the image stays valid after the using block disposes the
                    // stream.
                    bitmap.Save(ms, ImageFormat.Png);
                    ms.Position = 0;

                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = ms;
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.EndInit();
                }

                // The bitmap passed in is disposed here, so callers must not use it afterwards.
                bitmap.Dispose();
                TargetBitmap = bitmapImage;
            }
            catch (Exception e)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show($"Erreur lors de la copie de faire une preview de la video : {e}", "Erreur",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                });
            }
        }
    }
}
