/*
 * Edits one scene: its background media, which comes from a file dialog or from disk, and a list
 * of pin view models capped at Limit. Load reads a scene folder: the first media file found
 * becomes the background and each subfolder becomes a pin. Refresh measures the background and
 * rescales every pin to the displayed size. CanSave and then Save write the scene into a folder
 * under a target directory, and ChangeDirectory then points the background and the pins at it.
 * Pins and the scene report their removal through DeleteEvent, which the owner handles.
 */
using MediaScene.Settings.Models;
using Microsoft.Win32;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Dymbrary.ViewModels;
using Dymbrary.UiElements;
using Emgu.CV.CvEnum;

namespace MediaScene.Settings.ViewModels
{
	public class SceneViewModel : BaseViewModel
    {
        /// <summary>
        /// Maximum number of pins; it is zero until Load or the owner sets it, so OnAddPin refuses
        /// every pin before that.
        /// </summary>
        public int Limit;
        private bool _picNotFilled;
        private string _newPinName;
        private PinViewModel _currentPin;
        /// <summary>
        /// Size of the displayed area as last passed to Refresh; new pins are placed at its centre.
        /// </summary>
        private double _currentWidth;
        private double _currentHeight;
        /// <summary>
        /// Pixel size of the background image or video, as read by Refresh.
        /// </summary>
        private double _width;
        private double _height;

        #region Events
        public event EventHandler DeleteEvent;
        #endregion

        #region Properties

        public bool PicNotFilled
        {
            get => _picNotFilled;
            set
            {
                _picNotFilled = value;
                OnPropertyChanged("PicNotFilled");
            }
        }
        public string NewPinName
        {
            get => _newPinName;
            set
            {
                _newPinName = value;
                OnPropertyChanged("NewPinName");
            }
        }
        public PinViewModel CurrentPin
        {
            get => _currentPin;
            set
            {
                // The flag is cleared on the old pin before it is set on the new one, so the pin
                // that leaves the selection is unflagged; assigning null deselects the current
                // pin.
                if (_currentPin != null)
                    _currentPin.IsSelected = false;
                _currentPin = value;
                if (_currentPin != null)
                    _currentPin.IsSelected = true;
                OnPropertyChanged("CurrentPin");
            }
        }

        public double CurrentWidth
        {
            get => _currentWidth;
            set
            {
                _currentWidth = value;
                OnPropertyChanged("CurrentWidth");
            }
        }
        public double CurrentHeight
        {
            get => _currentHeight;
            set
            {
                _currentHeight = value;
                OnPropertyChanged("CurrentHeight");
            }
        }
        public double Width
        {
            get => _width;
            set
            {
                _width = value;
                OnPropertyChanged("Width");
            }
        }
        public double Height
        {
            get => _height;
            set
            {
                _height = value;
                OnPropertyChanged("Height");
            }
        }
        public SceneModel Model { get; set; }
        public ObservableCollection<PinViewModel> PinsCollection { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand BrowseCommand { get; set; }
        public ICommand AddPinCommand { get; set; }
        #endregion

        public SceneViewModel()
        {
            DeleteCommand = new DelegateCommand(OnDelete);
            BrowseCommand = new DelegateCommand<string>(OnBrowse);
            AddPinCommand = new DelegateCommand(OnAddPin);

            PinsCollection = new ObservableCollection<PinViewModel>();
            Model = new SceneModel();
        }

        private void OnAddPin()
        {
            // An empty name does nothing, and the name box keeps its content.
            if (string.IsNullOrEmpty(NewPinName))
            {
                return;
            }

            if (PinsCollection.Count < Limit)
            {
                // Model.SceneDirectory must be set before this point, because Path.Combine throws
                // on a null part.
                var newPin = new PinViewModel
                {
                    Model = new PinModel
                    {
                        PinDirectory = Path.Combine(Model.SceneDirectory, NewPinName)
                    },
                    AWidth = CurrentWidth,
                    AHeight = CurrentHeight
                };
                newPin.Model.Name = NewPinName;
                // Each existing pin is compared once, in list order, and each match appends "1".
                // With pins "A" then "A1", a new "A" becomes "A1" and then "A11". PinDirectory was
                // built from the typed name before this renaming.
                foreach (var item in this.PinsCollection)
                {
                    if (item.Model.Name == newPin.Model.Name)
                    {
                        newPin.Model.Name += "1";
                    }
                }
                // The pin starts at the centre of the displayed area.
                newPin.Model.PosX = CurrentWidth / 2;
                newPin.Model.PosY = CurrentHeight / 2;
                newPin.DeleteEvent += PinOnDeleteEvent;
                // Goes through the setter, so the new pin's IsImageMedia is true.
                newPin.Model.TargetType = "Image";
                PinsCollection.Add(newPin);
                // Selects the new pin and clears the name box for the next entry.
                CurrentPin = newPin;
                NewPinName = "";
            }
            else
            {
                BellatixMessageBox.Show($"Avec votre licence actuelle, vous ne pouvez pas créér plus de {Limit} POIs par scène\n" +
                                                "Veuillez contacter Bellabex si vous voulez en créér plus");
            }
        }

        private void OnDelete()
        {
            if (BellatixMessageBox.Show("Etes-vous sûr de vouloir retirer cette scene et tous les POIs associés ?", "Confirmation", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                if (PinsCollection != null)
                {
                    // The loop always deletes index 0 and ends only because each pin's deletion
                    // raises DeleteEvent, and PinOnDeleteEvent removes that pin from the list. A
                    // foreach could not run over a collection that changes while it iterates.
                    while (PinsCollection.Count > 0)
                    {
                        PinsCollection[0].Delete();
                    }
                }

                if (Model.SceneBackground != null)
                {
                    // The background object stays in place; only its path is emptied.
                    Model.SceneBackground.MediaPath = "";
                }

                if (DeleteEvent != null)
                {
                    // The owner's handler (ShellViewModel.SceneOnDeleteEvent) removes this scene
                    // from its list.
                    DeleteEvent(this, new EventArgs());
                }
            }
        }

        private void OnBrowse(string val)
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = "Media files (*.jpg,*.jpeg,*.png,*.bmp,*.avi,*.mpeg,*.mp4,*.mov, *.wmv)|*.jpg;*.jpeg;*.png;*.bmp;*.avi;*.mpeg;*.mp4;*.mov; *.wmv|All files (*.*)|*.*"
            };
            if (dialog.ShowDialog() == true)
            {
                // Only the four image extensions produce an ImageBackground; anything else,
                // including files picked under "All files", becomes a VideoBackground.
                var ext = Path.GetExtension(dialog.FileName).ToLower();

                if (ext == ".jpg" || ext == ".png" || ext == ".jpeg" || ext == ".bmp")
                {
                    Model.SceneBackground = new ImageBackground
                    {
                        MediaPath = dialog.FileName
                    };
                }
                else
                {
                    Model.SceneBackground = new VideoBackground
                    {
                        MediaPath = dialog.FileName
                    };
                }
            }
        }

        /// <summary>
        /// Runs the checks in order, and the last failing check sets the message: an empty
        /// background path, then no pins, then each pin's own CanSave. With two failing pins, only
        /// the later pin's message is returned. A null SceneBackground passes the first check.
        /// PicNotFilled is reset on every call, so the flag clears once the path is filled.
        /// </summary>
        public bool CanSave(out string errorMsg)
        {
            errorMsg = "";
            PicNotFilled = false;
            if (Model.SceneBackground != null && string.IsNullOrEmpty(Model.SceneBackground.MediaPath))
            {
                PicNotFilled = string.IsNullOrEmpty(Model.SceneBackground.MediaPath);
                errorMsg = "Il reste des champs à remplir";
            }
            if (PinsCollection != null && PinsCollection.Count == 0)
            {
                errorMsg = "Veuillez ajouter au moins un pin";
            }
            if (PinsCollection != null)
            {
                foreach (var pin in PinsCollection.Where(pinViewModel => !pinViewModel.CanSave()))
                {
                    errorMsg = "Problème avec " + pin.Model.Name + " : " + pin.ErrorMsg;
                }
            }

            return string.IsNullOrEmpty(errorMsg);
        }

        /// <summary>
        /// Save is called from worker threads by ShellViewModel, so clearing CurrentPin goes
        /// through the dispatcher.
        /// </summary>
        public void Save(string dir)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CurrentPin = null;
            });
            // Any existing folder with the scene's name is deleted with all its contents, and the
            // folder is then recreated empty.
            string newFolder = Path.Combine(dir, Model.SceneName);

            if (Directory.Exists(newFolder))
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Directory.Delete(newFolder, true);
                });
            }

            Directory.CreateDirectory(newFolder);

            // Whenever two pins share a name, "- Copie" is appended to the other one. With three
            // pins named "P", the first pass renames the second and third to "P- Copie". The
            // second pass then renames the third to "P- Copie- Copie". Distinct names keep the
            // pins' own saves apart inside the new folder.
            foreach (var pin in PinsCollection)
            {
                var newName = pin.Model.Name;
                foreach (var other in PinsCollection)
                {
                    if (other.Model.Name == newName && pin != other)
                    {
                        other.Model.Name += "- Copie";
                    }
                }
            }

            foreach (var pin in PinsCollection)
            {
                // Pins are written before the background file is copied.
                pin.Save(newFolder);
            }

            // The copy keeps the background's file name and overwrites any file of that name.
            var newPath = Path.Combine(newFolder, Path.GetFileName(Model.SceneBackground.MediaPath));
            try
            {
                File.Copy(Model.SceneBackground.MediaPath, newPath, true);
            }
            catch (Exception e)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show($"Erreur lors de la copy du background : {e}", "Erreur",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                });
                // After a failed copy the method returns early. ChangeDirectory is then not
                // called, so the pins and SceneDirectory still point at the old folder.
                return;
            }

            Model.SceneBackground.MediaPath = newPath;

            ChangeDirectory(newFolder);
        }

        /// <summary>
        /// Rebuilds the background path from its file name and the new folder, points each pin
        /// there, and records the folder last. No file is moved by this method.
        /// </summary>
        public void ChangeDirectory(string newDir)
        {
            var newPath = Path.Combine(newDir, Path.GetFileName(Model.SceneBackground.MediaPath));
            Model.SceneBackground.MediaPath = newPath;

            foreach (var pin in PinsCollection)
            {
                pin.ChangeDir(newDir);
            }

            Model.SceneDirectory = newDir;
        }

        public void Load(string path, int nbPinPerScene)
        {
            // Only the first matching file, in the order Directory.GetFiles returns, becomes the
            // background; when nothing matches, SceneBackground keeps its current value.
            try
            {
                // The suffix test ignores case and has no dot, so a name like "xmp4" also matches.
                var mediaFile = Directory.GetFiles(path, "*.*").FirstOrDefault(file =>
                    file.ToLower().EndsWith("png", StringComparison.Ordinal) || file.ToLower().EndsWith("jpg", StringComparison.Ordinal) ||
                    file.ToLower().EndsWith("jpeg", StringComparison.Ordinal) || file.ToLower().EndsWith("bmp", StringComparison.Ordinal) ||
                    file.ToLower().EndsWith("mpeg", StringComparison.Ordinal) || file.ToLower().EndsWith("avi", StringComparison.Ordinal) ||
                    file.ToLower().EndsWith("mp4", StringComparison.Ordinal) || file.ToLower().EndsWith("mov", StringComparison.Ordinal) ||
                    file.ToLower().EndsWith("wmv", StringComparison.Ordinal));

                if (mediaFile != null)
                {
                    // This extension test differs from the suffix match above: a file named
                    // "photojpg", with no dot, has an empty extension here and so becomes a
                    // VideoBackground.
                    var ext = Path.GetExtension(mediaFile).ToLower();

                    if (ext == ".jpg" || ext == ".png" || ext == ".jpeg" || ext == ".bmp")
                    {
                        Model.SceneBackground = new ImageBackground
                        {
                            MediaPath = mediaFile
                        };
                    }
                    else
                    {
                        Model.SceneBackground = new VideoBackground
                        {
                            MediaPath = mediaFile
                        };
                    }
                }
            }
            catch (Exception e)
            {
                // The message is only shown, and the method goes on to read the subfolders of the
                // same path.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show($"Erreur d'acces au dossier {path} : {e}", "Erreur",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                });
            }

            Limit = nbPinPerScene;

            var directories = Directory.GetDirectories(path);
            // At most Limit subfolders are loaded, in the order GetDirectories returns them. With
            // a limit of 3 and 5 subfolders, the last 2 are skipped on disk but left in place.
            for (var i = 0; i < Math.Min(Limit, directories.Count()); i++)
            {
                var dir = directories[i];
                var pin = new PinViewModel
                {
                    Model = new PinModel
                    {
                        Name = Path.GetFileName(dir),
                        PinDirectory = dir
                    }
                };
                pin.DeleteEvent += PinOnDeleteEvent;
                pin.Load(dir);
                // Load can run on ShellViewModel's background save task, and a collection bound to
                // WPF must change on the UI thread, so the add goes through the dispatcher.
                Application.Current.Dispatcher.Invoke(() => PinsCollection.Add(pin));
            }

            if (PinsCollection.Count > 0)
            {
                CurrentPin = PinsCollection[0];
            }
        }

        /// <summary>
        /// Unsubscribes first so the removed pin no longer calls back into this scene, then selects
        /// the first remaining pin. When no pin is left, CurrentPin is not reassigned.
        /// </summary>
        private void PinOnDeleteEvent(Object sender, EventArgs eventArgs)
        {
            var pin = (PinViewModel)sender;
            pin.DeleteEvent -= PinOnDeleteEvent;
            PinsCollection.Remove(pin);
            if (PinsCollection.Count > 0)
            {
                CurrentPin = PinsCollection[0];
            }
        }

        /// <summary>
        /// Records the displayed size and reads the background's pixel size, using a bundled
        /// default image when the path is empty. It then passes both sizes to every pin's Resize.
        /// SceneBackground must be set before this is called.
        /// </summary>
        public void Refresh(double actualWidth, double actualHeight)
        {
            CurrentWidth = actualWidth;
            CurrentHeight = actualHeight;
            string path;

            if (string.IsNullOrEmpty(this.Model.SceneBackground.MediaPath))
            {
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources\\defaultImage.jpg");
            }
            else
            {
                path = this.Model.SceneBackground.MediaPath;
            }
            var ext = Path.GetExtension(path).ToLower();

            if (ext == ".jpg" || ext == ".png" || ext == ".jpeg" || ext == ".bmp")
            {
                // Disposing the bitmap right after reading its size releases the image file.
                using (var bitmap = new Bitmap(path))
                {
                    this.Width = bitmap.Width;
                    this.Height = bitmap.Height;
                }
            }
            else
            {
                try
                {
                    using (var capture = new Emgu.CV.Capture(path))
                    {
                        // Seeks to frame 250 before reading Width and Height.
                        capture.SetCaptureProperty(CAP_PROP.CV_CAP_PROP_POS_FRAMES, 250);
                        this.Width = capture.Width;
                        this.Height = capture.Height;
                    }
                }
                catch (Exception e)
                {
                    // On failure, Width and Height keep their previous values, and the pins below
                    // are still resized with them.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show($"Erreur lors de la recuperation des valeurs width/height video dans " +
                                        $"SceneViewModel.Refresh() : {e}", "Erreur",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    });
                }
            }

            foreach (var pinViewModel in PinsCollection)
            {
                pinViewModel.Resize(this.Width, this.Height, actualWidth, actualHeight);
            }
        }

        /// <summary>
        /// Detaches and disposes every pin, then clears the list on the UI thread; the scene model
        /// and its background are left untouched.
        /// </summary>
        public void Dispose()
        {
            foreach (var pin in PinsCollection)
            {
                pin.DeleteEvent -= PinOnDeleteEvent;
                pin.Dispose();
            }
            Application.Current.Dispatcher.Invoke(() => PinsCollection.Clear());
        }
    }
}
