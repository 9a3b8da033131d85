/*
 * Holds the path of one picture for the settings screen. The user picks it through a file dialog,
 * or code sets it directly, and either way HasChanged is marked. Deletion is not done here:
 * DeleteCommand only raises DeleteEvent, so whoever subscribes removes this item.
 */
using Microsoft.Win32;
using System;
using System.Windows.Input;
using Prism.Commands;

namespace MediaScene.Settings.ViewModels
{
    public class ImageMediaViewModel : Dymbrary.ViewModels.BaseViewModel
    {
        private string _picturePath;
        private bool _picNotFilled;

        public event EventHandler DeleteEvent;
        public string PicturePath
        {
            get { return _picturePath; }
            // Reports the change under the literal name "PicturePath", which must match the
            // property name for bindings to refresh.
            set { _picturePath = value; OnPropertyChanged("PicturePath"); }
        }
        public bool PicNotFilled
        {
            get { return _picNotFilled; }
            set { _picNotFilled = value; OnPropertyChanged("PicNotFilled"); }
        }
        public ICommand BrowseCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        /// <summary>
        /// Set to true only by OnBrowse and SetPicturePath; nothing in this class resets it.
        /// </summary>
        public bool HasChanged { get; set; }

        public ImageMediaViewModel()
        {
            BrowseCommand = new DelegateCommand<Object>(this.OnBrowse);
            DeleteCommand = new DelegateCommand(this.OnDelete);
        }

        #region Private Methods

        private void OnDelete()
        {
            if (DeleteEvent != null)
            {
                // Sent with this view model as sender; with no subscriber, the delete command does
                // nothing.
                DeleteEvent(this, new EventArgs());
            }
        }

        private void OnBrowse (Object obj)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".jpg";
            openFileDialog.Filter = "Image files (*.jpg, *.jpeg,*.png,*.bmp)|*.jpg;*.jpeg;*.png;*.bmp|All files (*.*)|*.*";
            // ShowDialog returns a nullable bool, and only an explicit true updates state, so
            // cancelling or closing leaves PicturePath and HasChanged as they were.
            bool? result = openFileDialog.ShowDialog();
            if (result == true)
            {
                PicturePath = openFileDialog.FileName;
                HasChanged = true;
            }
        }
        
        #endregion

        #region Public Methods
        
        /// <summary>
        /// Lets code set the picture without the dialog, still flagging HasChanged like a user
        /// choice.
        /// </summary>
        public void SetPicturePath(string file)
        {
            PicturePath = file;
            HasChanged = true;
        }

        #endregion
    }
}
