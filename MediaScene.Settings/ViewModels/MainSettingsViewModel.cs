/*
 * Edits and persists the display settings of a settings window, and drives that window's license
 * panel. Load fills the timer, close and logo properties from Settings.xml and the first image
 * file in a folder, writing a default file when none exists. CanSave checks them, and Save writes
 * them back, copies the logo and widens file permissions. The license methods call LicenseManager
 * and store the outcome in App.MediaSceneRights. SetFullVersion or SetDemoVersion then rebinds the
 * two license buttons and texts, and subscribers are notified through LicenseRefreshed.
 * LaunchAppCommand starts the neighbouring executable and closes this one.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using Dymbrary.ViewModels;
using Bellabex.LicenseCheck;
using Bellabex.LicenseCheck.Models;
using Bellabex.LicenseCheck.Rights;
using MediaScene.Settings.Models;
using Microsoft.Win32;
using NLog;
using Prism.Commands;

namespace MediaScene.Settings.ViewModels
{
    /// <summary>
    ///     Main View model
    /// </summary>
    public class MainSettingsViewModel : BaseViewModel, ILicenseManagement
    {
        /// <summary>
        /// Backing fields for the bindable properties below. Each one is written only through its
        /// property, so every change raises a notification.
        /// </summary>
        private EButtonState _buttonState;
        private string _logoPath;
        private int _switchTimer;
        private int _idleTimer;
        private string _licenseStatus;
        private string _licenseKey;
        private string _buttonContent;
        private bool _picNotFilled;
        private bool _licenseActive;
        private bool _isClosable;
        private bool _isLogoHidden;
        private ICommand _licValCommand;
        private ICommand _licDemCommand;
        private bool _licenceVisible;
        private ICommand _touchCommand;

        /// <summary>
        ///     Event for refreshingMediaSceneView
        /// </summary>
        public event EventHandler LicenseRefreshed;

        /// <summary>
        ///     Method called to refresh MediaSceneView
        /// </summary>
        protected virtual void OnLicenseRefreshed()
        {
            // Copies the delegate to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            var handler = LicenseRefreshed;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// The attribute hosting the value of the ButtonState property
        /// </summary>
        public EButtonState ButtonState
        {
            get { return _buttonState; }
            set
            {
                // Raises the notification on every assignment, even when the value is unchanged.
                // The string must match the property name exactly, or bound controls will not
                // refresh.
                _buttonState = value;
                OnPropertyChanged("ButtonState");
            }
        }

        /// <summary>
        /// Attribute hosting the value of the LogoPath property
        /// </summary>
        public string LogoPath
        {
            get
            {
                return _logoPath;
            }
            set
            {
                // Set by OnSelectLogo from the file dialog or by Load from the settings folder. It
                // is null when Load finds no image, which CanSave reports through PicNotFilled.
                _logoPath = value;
                OnPropertyChanged("LogoPath");
            }
        }

        /// <summary>
        /// Attribute hosting the value of the SwitchTimer property
        /// </summary>
        public int SwitchTimer
        {
            get
            {
                return _switchTimer;
            }
            set
            {
                // CanSave rejects values below 10, so 10 is the smallest value that can be saved.
                _switchTimer = value;
                OnPropertyChanged("SwitchTimer");
            }
        }

        /// <summary>
        /// Attribute hosting the value of the IdleTimer property
        /// </summary>
        public int IdleTimer
        {
            get
            {
                return _idleTimer;
            }
            set
            {
                // CanSave rejects values below 5, so 5 is the smallest value that can be saved.
                _idleTimer = value;
                OnPropertyChanged("IdleTimer");
            }
        }

        /// <summary>
        /// Attribute hosting the value of the LicenseStatus property
        /// </summary>
        public string LicenseStatus
        {
            get
            {
                return _licenseStatus;
            }
            set
            {
                _licenseStatus = value;
                OnPropertyChanged("LicenseStatus");
            }
        }

        /// <summary>
        /// Attribute hosting the value of the LicenseKey property
        /// </summary>
        public string LicenseKey
        {
            get
            {
                return _licenseKey;
            }
            set
            {
                // Holds the stored key while a license is active, a demo label in demo mode, and
                // the user's typed text while the panel is open. LicOnValidate submits this text
                // as the key.
                _licenseKey = value;
                OnPropertyChanged("LicenseKey");
            }
        }

        /// <summary>
        /// Attribute hosting the value of the ButtonContent property
        /// </summary>
        public string ButtonContent
        {
            get
            {
                return _buttonContent;
            }
            set
            {
                _buttonContent = value;
                OnPropertyChanged("ButtonContent");
            }
        }

        /// <summary>
        /// Attribute hosting the value of the PicNotFilled property
        /// </summary>
        public bool PicNotFilled
        {
            get
            {
                return _picNotFilled;
            }
            set
            {
                _picNotFilled = value;
                OnPropertyChanged("PicNotFilled");
            }
        }

        /// <summary>
        /// Attribute hosting the value of the IsClosable property
        /// </summary>
        public bool IsClosable
        {
            get
            {
                return _isClosable;
            }
            set
            {
                // Saved to Settings.xml by Save. Load falls back to false when the element is
                // missing, as in the default file.
                _isClosable = value;
                OnPropertyChanged("IsClosable");
            }
        }

        /// <summary>
        /// Attribute hosting the value of the IsLogoHidden property
        /// </summary>
        public bool IsLogoHidden
        {
            get { return _isLogoHidden; }
            set
            {
                _isLogoHidden = value;
                OnPropertyChanged("IsLogoHidden");
            }
        }

        /// <summary>
        /// Command for the selection of a logo
        /// </summary>
        public ICommand SelectLogoCommand { get; set; }

        /// <summary>
        /// Command for the launch of the application
        /// </summary>
        public ICommand LaunchAppCommand { get; set; }

        /// <summary>
        /// Command to change the TouchScreen compatibility
        /// </summary>
        public ICommand TouchCommand
        {
            get { return _touchCommand; }
            set
            {
                _touchCommand = value;
                OnPropertyChanged("TouchCommand");
            }
        }

        /// <summary>
        /// Command to invoke licence action
        /// </summary>
        public ICommand LicenceCommand { get; set; }

        /// <summary>
        /// Attribute hosting the value of the LicenseActive property
        /// </summary>
        public bool LicenseActive
        {
            get
            {
                return _licenseActive;
            }
            set
            {
                _licenseActive = value;
                OnPropertyChanged("LicenseActive");
            }
        }

        /// <summary>
        /// Attribute hosting the value of the LicValCommand property
        /// </summary>
        public ICommand LicValCommand
        {
            get
            {
                return _licValCommand;
            }
            set
            {
                // Reassigned by SetFullVersion and SetDemoVersion, so the same button validates in
                // demo mode and unsubscribes in full mode. The notification lets the bound button
                // pick up the new command.
                _licValCommand = value;
                OnPropertyChanged("LicValCommand");
            }
        }

        /// <summary>
        /// Attribute hosting the value of the LicDemCommand property
        /// </summary>
        public ICommand LicDemCommand
        {
            get
            {
                return _licDemCommand;
            }
            set
            {
                // Paired with LicValCommand: cancel in full mode and switch-to-demo in demo mode.
                _licDemCommand = value;
                OnPropertyChanged("LicDemCommand");
            }
        }

        /// <summary>
        /// Attribute hosting the value of the LicenceVisible property
        /// </summary>
        public bool LicenceVisible
        {
            get
            {
                return _licenceVisible;
            }
            set
            {
                // Shows or hides the license entry panel. OnLicense opens it, and the cancel, demo
                // and state-setting methods close it.
                _licenceVisible = value;
                OnPropertyChanged("LicenceVisible");
            }
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public MainSettingsViewModel()
        {
            // Only these three commands are built here. LicValCommand and LicDemCommand stay null
            // until CheckLicense or another license method picks a version.
            SelectLogoCommand = new DelegateCommand(OnSelectLogo);
            LicenceCommand = new DelegateCommand(OnLicense);
            LaunchAppCommand = new DelegateCommand(AppRequested);
        }

        /// <summary>
        ///     Saves current logo and idle setting in given path
        /// </summary>
        /// <param name="directory">path where settings must be saved.</param>
        public void Save(string directory)
        {
            // Security applied only when the folder must be created. It grants the world SID read,
            // write, modify and execute rights, and child folders and files inherit them.
            var directorySecurity = new DirectorySecurity();
            var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            directorySecurity.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.Read | FileSystemRights.Write | FileSystemRights.ReadAndExecute
                | FileSystemRights.Modify | FileSystemRights.Synchronize, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None,
                AccessControlType.Allow));
            try
            {
                if (!Directory.Exists(directory))
                {
                    try
                    {
                        // A creation failure is only logged. Execution goes on to the copy and the
                        // XML write, which then depend on the folder existing.
                        Directory.CreateDirectory(directory, directorySecurity);
                    }
                    catch (Exception ex)
                    {
                        LogManager.GetCurrentClassLogger().Error(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke((() => MessageBox.Show("Erreur d'acces au dossier " + directory + " : " + ex.ToString(), "Erreur", MessageBoxButton.OK, MessageBoxImage.Error)));
            }

            // Copies the logo only when it lives outside the target folder, overwriting a file of
            // the same name. A null or missing LogoPath makes File.Copy throw, so callers should
            // check CanSave first.
            if (Path.GetDirectoryName(LogoPath) != directory)
            {
                File.Copy(LogoPath, directory + "\\" + Path.GetFileName(LogoPath), true);
            }

            // Overwrites Settings.xml in full. Indentation is 4 spaces, and the argument true to
            // WriteStartDocument marks the document standalone.
            var sw = new XmlTextWriter(directory + "\\Settings.xml", Encoding.UTF8)
            {
                Formatting = Formatting.Indented,
                Indentation = 4
            };
            sw.WriteStartDocument(true);
            sw.WriteComment("Created with Mediascene Setting");
            sw.WriteStartElement("Settings");

            sw.WriteStartElement("SwitchTimer");
            // Invariant culture keeps the number free of culture-specific formatting, so Load's
            // Convert.ToInt32 can read it back.
            sw.WriteString(SwitchTimer.ToString(CultureInfo.InvariantCulture));
            sw.WriteEndElement();

            sw.WriteStartElement("IdleTimer");
            sw.WriteString(IdleTimer.ToString(CultureInfo.InvariantCulture));
            sw.WriteEndElement();

            sw.WriteStartElement("IsClosable");
            // bool.ToString writes "True" or "False", which Convert.ToBoolean in Load accepts.
            sw.WriteString(IsClosable.ToString());
            sw.WriteEndElement();

            sw.WriteStartElement("IsLogoHidden");
            sw.WriteString(IsLogoHidden.ToString());
            sw.WriteEndElement();

            sw.WriteEndElement();
            sw.WriteEndDocument();
            // Closing flushes the writer and releases the file before the permission pass below
            // touches it.
            sw.Close();

            // Security
            try
            {
                // Applies WriteAcl to every file in the folder, including the copied logo and the
                // new Settings.xml. One failure aborts the rest of the loop and shows the error in
                // a message box.
                foreach (var file in Directory.GetFiles(directory))
                {
                    WriteAcl(file);
                }

            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke((() => MessageBox.Show("Erreur d'acces au dossier " + directory + " : " + ex.ToString(), "Erreur", MessageBoxButton.OK, MessageBoxImage.Error)));
            }
        }

        private static void WriteAcl(string filename)
        {
            // Reads the current access control of the path and adds one Allow rule for the world
            // SID with full control, keeping any existing rules. It then writes the result back to
            // the same path.
            var fInfo = new DirectoryInfo(filename);
            var directorySecurity = fInfo.GetAccessControl();
            var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            directorySecurity.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            fInfo.SetAccessControl(directorySecurity);
        }

        /// <summary>
        /// Checks if all settings are correctly set
        /// </summary>
        /// <param name="errorMsg">Error displayed</param>
        /// <returns>True if everything it ok</returns>
        public bool CanSave(out string errorMsg)
        {
            // Each failing check overwrites errorMsg, so only the last one survives. With no logo,
            // IdleTimer 3 and SwitchTimer 8, the message is the scene-switch one, PicNotFilled is
            // true, and the result is false.
            errorMsg = "";
            PicNotFilled = false;

            if (string.IsNullOrEmpty(LogoPath) || !File.Exists(LogoPath))
            {
                // The image field is flagged only when no path is set. A path to a file that no
                // longer exists still produces the error message, but PicNotFilled stays false.
                PicNotFilled = string.IsNullOrEmpty(LogoPath);
                errorMsg = "Champs image incorrect";
            }

            if (IdleTimer < 5)
            {
                errorMsg = "Le temps de mise en veille des pins doit être supérieur à 5 secondes";
            }
            if (SwitchTimer < 10)
            {
                errorMsg = "Le temps de changement des scènes doit être supérieur à 10 secondes";
            }

            // True only when every check passed and errorMsg is still empty.
            return String.IsNullOrEmpty(errorMsg);
        }

        /// <summary>
        /// Opens a new window, which let the user select it's logo picture
        /// </summary>
        private void OnSelectLogo()
        {
            // The first filter limits the dialog to jpg, jpeg, png and bmp files. The second
            // allows any file, and the path is not checked again until CanSave.
            var logoPathDialog = new OpenFileDialog { DefaultExt = ".jpg", Filter = "Image files (*.jpg,*.jpeg,*.png,*.bmp)|*.jpg;*.jpeg;*.png;*.bmp|All files (*.*)|*.*" };

            if (logoPathDialog.ShowDialog() == true)
            {
                // Cancelling the dialog leaves the previous LogoPath in place.
                LogoPath = logoPathDialog.FileName;
            }
        }

        /// <summary>
        /// Loads settings from the file if it exists
        /// </summary>
        /// <param name="path">Path where the settings are stored</param>
        public void Load(string path)
        {
            if (!Directory.Exists(path))
            {
                // Creating the folder first lets GetFiles and the default XML write succeed on a
                // first run.
                Directory.CreateDirectory(path);
            }

            // Takes the first file whose lower-cased name ends with one of the four extension
            // texts, or null when none match. The test has no dot, so any name ending in those
            // letters matches. When several images exist, the one chosen depends on the order
            // GetFiles returns.
            LogoPath = Directory.GetFiles(path, "*.*").FirstOrDefault(file => file.ToLower().EndsWith("png") || file.ToLower().EndsWith("jpg") || file.ToLower().EndsWith("jpeg") || file.ToLower().EndsWith("bmp"));

            if (!File.Exists(path + "\\Settings.xml"))
            {
                // The default file holds only the two timers: SwitchTimer 60 and IdleTimer 30.
                // Both pass CanSave, and the two flags load as false.
                CreateDefaultXml(path);
            }

            using (var reader = XmlReader.Create(path + "\\Settings.xml"))
            {
                // Values are read into locals first and assigned to the properties together at the
                // end. A missing element leaves its value at 0 or false.
                var xmlDoc = XDocument.Load(reader);
                var switchTimer = 0;
                var idleTimer = 0;
                var isClosable = false;
                var isLogoHidden = false;
                //Load all properties as a string
                if (xmlDoc.Descendants("SwitchTimer").Any() && !Equals(xmlDoc.Descendants("SwitchTimer"), XElement.EmptySequence))
                {
                    // Descendants finds the element at any depth, and ElementAt(0) uses the first
                    // match. Text that is not an integer makes Convert.ToInt32 throw, which
                    // escapes Load.
                    switchTimer = Convert.ToInt32(xmlDoc.Descendants("SwitchTimer").ElementAt(0).Value.ToString(CultureInfo.InvariantCulture));
                }
                if (xmlDoc.Descendants("IdleTimer").Any() && !Equals(xmlDoc.Descendants("IdleTimer"), XElement.EmptySequence))
                {
                    idleTimer = Convert.ToInt32(xmlDoc.Descendants("IdleTimer").ElementAt(0).Value.ToString(CultureInfo.InvariantCulture));
                }
                if (xmlDoc.Descendants("IsClosable").Any() && !Equals(xmlDoc.Descendants("IsClosable"), XElement.EmptySequence))
                {
                    // Convert.ToBoolean accepts "True" or "False" in any letter case. Any other
                    // text throws, which escapes Load.
                    isClosable = Convert.ToBoolean(xmlDoc.Descendants("IsClosable").ElementAt(0).Value.ToString(CultureInfo.InvariantCulture));
                }
                if (xmlDoc.Descendants("IsLogoHidden").Any() && !Equals(xmlDoc.Descendants("IsLogoHidden"), XElement.EmptySequence))
                {
                    isLogoHidden = Convert.ToBoolean(xmlDoc.Descendants("IsLogoHidden").ElementAt(0).Value.ToString(CultureInfo.InvariantCulture));
                }

                //And fill labels
                SwitchTimer = switchTimer;
                IdleTimer = idleTimer;
                IsClosable = isClosable;
                IsLogoHidden = isLogoHidden;
            }
        }

        /// <summary>
        /// Creates a default xml file
        /// </summary>
        /// <param name="directory">Path, where the file must be saved</param>
        private void CreateDefaultXml(string directory)
        {
            // Writes the same layout as Save, but without the IsClosable and IsLogoHidden
            // elements. An existing Settings.xml at this path is overwritten.
            var sw = new XmlTextWriter(directory + "\\Settings.xml", Encoding.UTF8)
            {
                Formatting = Formatting.Indented,
                Indentation = 4
            };
            sw.WriteStartDocument(true);
            sw.WriteComment("Created with Mediascene Setting");
            sw.WriteStartElement("Settings");

            sw.WriteStartElement("SwitchTimer");
            sw.WriteString("60");
            sw.WriteEndElement();

            sw.WriteStartElement("IdleTimer");
            sw.WriteString("30");
            sw.WriteEndElement();

            sw.WriteEndElement();
            sw.WriteEndDocument();
            sw.Close();
        }

        ////////////////////////////////// Licence /////////////////////////////////////
        /// <summary>
        /// Changes the view to the full version
        /// </summary>
        /// <param name="res">MediascceneRights object, containing content's right</param>
        private void SetFullVersion(MediasceneRights res)
        {
            // In full mode the validate button unsubscribes the license, and the second button
            // cancels the panel.
            LicValCommand = new DelegateCommand(UnSubscribeLicense);
            LicDemCommand = new DelegateCommand(LicOnCancel);

            LicenseStatus = "License active";
            // A successful result can still carry error number -2 or -1. In that case the status
            // gets an extra note about a connection problem, but the version stays full.
            if (res.ErrorNumber == -2 || res.ErrorNumber == -1)
            {
                LicenseStatus += ". Problème avec votre connexion.";
            }
            // The shown key is read back through Utils rather than taken from the text that was
            // typed.
            LicenseKey = Utils.DecryptAndGetMediaSceneKey();
            LicenseActive = true;
            ButtonContent = "Réinitialiser";
            LicenceVisible = false;
        }

        /// <summary>
        /// Changes the view to the demo version
        /// </summary>
        private void SetDemoVersion()
        {
            // In demo mode the validate button submits LicenseKey, and the second button
            // re-applies demo mode.
            LicValCommand = new DelegateCommand(LicOnValidate);
            LicDemCommand = new DelegateCommand(LicOnDemo);

            // Replaces the shared rights with the default object, so other code reading
            // App.MediaSceneRights sees demo rights.
            App.MediaSceneRights = MediasceneRights.GetDefault();
            LicenseStatus = "Pas de license active. Contactez Bellabex.";
            LicenseKey = "Version démo";
            ButtonContent = "S'enregistrer";
            LicenseActive = false;
            LicenceVisible = false;
        }

        private void OnLicense()
        {
            // In demo mode the field is cleared so the user types a fresh key. With an active
            // license, the stored key stays visible.
            if (!LicenseActive)
            {
                LicenseKey = "";
            }
            LicenceVisible = true;
        }

        private void LicOnCancel()
        {
            LicenceVisible = false;
            // Restores the stored key in case the user edited the field before cancelling.
            LicenseKey = Utils.DecryptAndGetMediaSceneKey();
        }

        private void LicOnDemo()
        {
            SetDemoVersion();
            LicenceVisible = false;
        }

        private void LicOnValidate()
        {
            // Submits whatever is currently in the key field, with no checks of its own.
            SubscribeLicense(LicenseKey);
        }

        /// <summary>
        /// Check, subscribe and save the given key
        /// </summary>
        /// <param name="licenseKey">Key to subscribe</param>
        public void SubscribeLicense(string licenseKey)
        {
            try
            {
                // The result is stored in App.MediaSceneRights before any checks, so a failed
                // attempt also replaces the shared rights.
                App.MediaSceneRights = LicenseManager.SubscribeTo<MediasceneRights>(licenseKey);
                if (App.MediaSceneRights != null)
                {
                    if (App.MediaSceneRights.Success)
                    {
                        // Switches to full mode only when the key and the limits from the rights
                        // (SceneLimit and PoiPerScene) were saved through Utils. Otherwise only
                        // the status text changes, and LicenseActive keeps its earlier value.
                        if (Utils.SaveAndEncryptMediaSceneKey(licenseKey, App.MediaSceneRights.RightDetail.SceneLimit, App.MediaSceneRights.RightDetail.PoiPerScene))
                        {
                            SetFullVersion(App.MediaSceneRights);
                        }
                        else
                        {
                            LicenseStatus = "Problème lors de l'écriture de la clé. Contactez Bellabex.";
                        }
                    }
                    else
                    {
                        // Any failure marks the license inactive. An error number not listed here
                        // leaves the previous status text in place.
                        LicenseActive = false;
                        switch (App.MediaSceneRights.ErrorNumber)
                        {
                            case -2:
                                LicenseStatus =
                                    "Problème de connexion au site. Vérifiez votre connexion ou contactez Bellabex.";
                                break;
                            case -1:
                                LicenseStatus =
                                    "Un problème est survenu. Réessayez ou activez la version démo activée.";
                                break;
                            case 1:
                                LicenseStatus = "Une erreur est survenue. Contactez Bellabex (Code 0x0000001)";
                                break;
                            case 2:
                                LicenseStatus = "Clé de licence invalide.";
                                break;
                            case 3:
                                LicenseStatus = "Clé déjà utilisé.";
                                break;
                        }
                    }
                }
                else
                {
                    LicenseStatus = "Problème avec le serveur, contactez Bellabex";
                }
                // Notifies subscribers on every path that reaches here, whether the result was
                // success, failure or null.
                OnLicenseRefreshed();
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(ex.Message);
                // Logs only the exception message, then rethrows, so the caller handles the
                // failure and LicenseRefreshed is not raised.
                throw;
            }
        }

        public void CheckLicense()
        {
            // Unlike the subscribe and unsubscribe paths, the result is used without a null check.
            App.MediaSceneRights = LicenseManager.CheckRights<MediasceneRights>();
            if (App.MediaSceneRights.Success)
            {
                SetFullVersion(App.MediaSceneRights);
            }
            else
            {
                // Any failed check removes the stored key before falling back to demo mode.
                Utils.CheckAndDeleteMediaSceneKey();
                SetDemoVersion();

            }
        }

        public void UnSubscribeLicense()
        {
            // On success the stored key is deleted and the view returns to demo mode. A failure on
            // the server or the key keeps the current mode and only changes the status text.
            App.MediaSceneRights = LicenseManager.UnSubscribeTo<MediasceneRights>();
            if (App.MediaSceneRights != null)
            {
                if (App.MediaSceneRights.Success)
                {
                    if (Utils.CheckAndDeleteMediaSceneKey())
                    {
                        SetDemoVersion();
                    }
                    else
                    {
                        LicenseStatus = "Problème lors de la suppression de la clé. Contactez Bellabex.";
                    }
                }
                else
                {
                    // The codes map to different texts than in SubscribeLicense. For example, 3
                    // reports a key for another product here, and 5 reports a key already in use.
                    switch (App.MediaSceneRights.ErrorNumber)
                    {
                        case -2:
                            LicenseStatus =
                                "Problème de connexion au site. Vérifiez votre connexion ou contactez Bellabex.";
                            break;
                        case -1:
                            LicenseStatus = "Version démo activée.";
                            break;
                        case 1:
                            LicenseStatus = "Une erreur est survenue. Contactez Bellabex (Code 0x0000001)";
                            break;
                        case 2:
                            LicenseStatus = "Clé de licence invalide.";
                            break;
                        case 3:
                            LicenseStatus = "La clé ne correspond pas à Médiascène.";
                            break;
                        case 5:
                            LicenseStatus = "Clé déjà utilisé.";
                            // For code 5, the stored key is also removed, though the version state
                            // is not switched.
                            Utils.CheckAndDeleteMediaSceneKey();
                            break;
                    }
                }
            }
            else
            {
                LicenseStatus = "Problème avec le serveur, contactez Bellabex";
            }
            // Raised after every outcome that does not throw, so listeners can re-read
            // App.MediaSceneRights.
            OnLicenseRefreshed();
        }

        private void AppRequested()
        {
            // Looks for the executable in this application's base directory, not in the current
            // working directory.
            var exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MediaScene.exe");
            if (!File.Exists(exePath))
            {
                // A missing executable is ignored silently, and this window stays open.
                return;
            }

            Process.Start(exePath);
            // Shuts down this application right after the start request, without waiting for the
            // new process.
            Application.Current.Shutdown();
        }
    }
}
