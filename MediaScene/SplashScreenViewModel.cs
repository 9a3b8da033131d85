/*
 * Drives the splash screen's licence flow. Initialize reads the stored key and checks
 * connectivity, then ProcessDecisionTree runs on a background task and rebuilds the button list
 * for the current state. With no key it offers applying a key, an evaluation launch and the
 * settings tool; with a key and a connection it checks rights through LicenseManager and either
 * launches at once or shows a countdown; when offline it shows a longer countdown. The key,
 * download and retry actions end by calling ProcessDecisionTree again. Changes to UI-bound state
 * go through the application dispatcher, and _currentTimer holds the countdown that StopTimer
 * cancels.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Threading.Tasks;
using Bellabex.LicenseCheck;
using Bellabex.LicenseCheck.Rights;
using Bellabex.Modules.SplashScreen.ViewModels;
using Dymbrary.Utils;
using NLog;
using Utils = Bellabex.LicenseCheck.Utils;
using System.Net;
using System.IO;
using MediaScene.Properties;
using Squirrel;
using Application = System.Windows.Application;

namespace MediaScene
{
    public class SplashScreenViewModel : AbstractSplashScreenViewModel
    {
        /// <summary>
        /// Set after a successful extraction so the demo-data button is not offered again during
        /// this session.
        /// </summary>
        private bool _dataDownloaded;
        /// <summary>
        /// The running countdown, or null; StopTimer stops it and clears TimerVisible.
        /// </summary>
        private DispatcherTimer _currentTimer;

        /// <summary>
        /// ButtonCollection is created here because ProcessDecisionTree clears it and fills it on
        /// every pass; the image paths are pack URIs into the MediaScene.Lite assembly.
        /// </summary>
        public SplashScreenViewModel()
        {
            _welcomeText = "Bonjour";
            ButtonCollection = new System.Collections.ObjectModel.ObservableCollection<ButtonViewModel>();
            IconSource = "/MediaScene.Lite;component/Resources/Images/MediaScene.ico";
            BackgroundSource = "/MediaScene.Lite;component/Resources/Images/SplashScreenMediaScene.png";
        }

        /// <summary>
        /// Key and connection state are read on the caller's thread before the decision tree starts
        /// on a background task; the connectivity check uses the same argument as every retry path.
        /// </summary>
        public override void Initialize()
        {
            
            LicenseKey = Bellabex.LicenseCheck.Utils.DecryptAndGetMediaSceneKey();
            Connected = Common.CheckInternetConnection(10);

            Task.Run(() => { ProcessDecisionTree(); }).ContinueWith(task =>
            {
                WelcomeText = WelcomeText;
                // WelcomeText changes to "Mediascene" 500 ms after the decision tree completes.
                Task.Delay(500).ContinueWith(task1 =>
                {
                    WelcomeText = "Mediascene";
                });
            });
        }

        /// <summary>
        /// Runs on a background task; each change to ButtonCollection goes through
        /// Dispatcher.Invoke because the collection is bound to the UI and an ObservableCollection
        /// has to be changed on the thread that owns it.
        /// </summary>
        private void ProcessDecisionTree()
        {
            // Any pending countdown is stopped first so a timer left from the previous state
            // cannot launch the app after the state changes.
            StopTimer();
            Application.Current.Dispatcher.Invoke(() =>
            {
                ButtonCollection.Clear();
                DownloadPossible = false;
                IsLoading = false;
            });

            bool showDownloadDemo;
            Boolean mustShowSplashScreen;

            // Convert.ToBoolean returns false for a missing (null) setting, so both options
            // default to off; text other than true or false throws FormatException.
            showDownloadDemo = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["ShowDownloadDemo"]);
            mustShowSplashScreen = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["ShowSplashScreen"]);

            if (String.IsNullOrEmpty(LicenseKey))
            {
                
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DownloadPossible = false;
                    KeyNeeded = true;
                });
                LicenseStatus = SplashScreenMessage.Key_Needed;


                // Offline without a key: the retry button goes first, followed by the evaluation
                // launch and the settings tool.
                if (!Connected)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        LicenseStatus = SplashScreenMessage.Connection_Failed;
                        ButtonCollection.Insert(0, new ButtonViewModel(() =>
                        {
                            // Retry tests connectivity again and then reruns the whole tree in the
                            // background, so the screen is rebuilt from the new Connected value.
                            Connected = Common.CheckInternetConnection(10);
                            Task.Run(() =>
                            {
                                ProcessDecisionTree();
                            });
                        }, "Vérifier la connexion"));
                        ButtonCollection.Add(new ButtonViewModel(OnLaunchRequested, "Version d'évaluation"));
                        
                        ButtonCollection.Add(new ButtonViewModel(OnSettingsRequested,"Configurateur"));
                    });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Applying the key is always offered here; the variant that also downloads
                        // demo data appears only when ShowDownloadDemo is true.
                        ButtonCollection.Add(new ButtonViewModel(OnApplyKey, "Appliquer la clé"));

                        if (showDownloadDemo)
                        {
                            ButtonCollection.Add(new ButtonViewModel(OnApplyKeyAndDownload, "Appliquer la clé et télécharger les données de démo"));
                        }
                        ButtonCollection.Add(new ButtonViewModel(OnLaunchRequested, "Version d'évaluation"));

                        // Affiche annuler si la licence est installée
                        if (!String.IsNullOrEmpty(Bellabex.LicenseCheck.Utils.DecryptAndGetMediaSceneKey()))
                        {
                            // Cancel reloads the key saved on disk in place of the current
                            // LicenseKey and returns to the first screen.
                            ButtonCollection.Add(new ButtonViewModel(() =>
                            {
                                LicenseKey = Bellabex.LicenseCheck.Utils.DecryptAndGetMediaSceneKey();
                                Task.Run(() =>
                                {
                                    // Retour a l'écran initial phase 1.
                                    Connected = Common.CheckInternetConnection(10);
                                    ProcessDecisionTree();
                                });
                            }, "Annuler"));
                        }


                        ButtonCollection.Add(new ButtonViewModel(OnSettingsRequested, "Configurateur"));
                    });
                }
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    KeyNeeded = false;
                });

                // On vérifie si internet est disponible
                if (Connected)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        LicenseStatus = SplashScreenMessage.Key_Check;
                        IsLoading = true;
                        
                    });

                    // CheckLicense runs synchronously on this background thread; on failure it
                    // deletes the stored key and clears LicenseKey, and in every case it sets
                    // LicenseStatus from the result.
                    CheckLicense();

                    // With ShowSplashScreen false, the launch follows the check directly, whatever
                    // its outcome.
                    if(!mustShowSplashScreen)
                    {
                        LicenseStatus = "";
                        OnLaunchRequested();
                    }
                    else
                    { 
                        if (!Connected)
                        {
                            // cas de la 1e erreur de connection il ne faut pas afficher une erreur de connexion mais un message d erreur de la licence au lieu d une erreur de connexion en 1ere phase
                            // cas du check retourne erreur
                            LogManager.GetCurrentClassLogger().Info("Check retourne erreur");

                            LicenseStatus = SplashScreenMessage.Connection_Failed;
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                ButtonCollection.Add(new ButtonViewModel(OnLaunchRequested, "Continuer"));

                                ButtonCollection.Add(new ButtonViewModel(() =>
                                {
                                    Connected = Common.CheckInternetConnection(10);
                                    Task.Run(() =>
                                    {
                                        ProcessDecisionTree();
                                    });
                                }, "Vérifier la connexion"));

                                ButtonCollection.Add(new ButtonViewModel(OnSettingsRequested, "Configurateur"));
                            });
                        }
                        else
                        {
                            // Status shows Key_Valid and a 10-second countdown launches the app
                            // unless a button is used first; the demo-data button appears only
                            // when nothing has been downloaded this session and ShowDownloadDemo
                            // is on.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                IsLoading = false;
                                LicenseStatus = SplashScreenMessage.Key_Valid;
                                StartTimer(10, OnLaunchRequested);
                                ButtonCollection.Add(new ButtonViewModel(OnLaunchRequested, "Lancer l'application"));

                                if (!_dataDownloaded & showDownloadDemo)
                                    ButtonCollection.Add(new ButtonViewModel(DownloadExtraData, "Télécharger les données de démo"));

                                ButtonCollection.Add(new ButtonViewModel(OnSettingsRequested, "Configurateur"));

                                ButtonCollection.Add(new ButtonViewModel(Application.Current.Shutdown, "Quitter"));
                            });
                        }
                    }
                }
                else
                {
                    // Key present but offline: no licence check is made, and a 30-second countdown
                    // launches the app while retry and settings stay available.
                    LicenseStatus = SplashScreenMessage.Connection_Failed;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        StartTimer(30, OnLaunchRequested);
                        ButtonCollection.Add(new ButtonViewModel(OnLaunchRequested, "Continuer"));
                        ButtonCollection.Add(new ButtonViewModel(() =>
                        {
                            Connected = Common.CheckInternetConnection(10);
                            Task.Run(() =>
                            {
                                ProcessDecisionTree();
                            });
                        }, "Vérifier la connexion"));
                        ButtonCollection.Add(new ButtonViewModel(OnSettingsRequested, "Configurateur"));
                    });
                }
            }
        }

        /// <summary>
        /// Starts MediaScene.Settings.exe from the application folder and shuts this app down; if
        /// the executable is missing, nothing happens and the splash screen stays as it is.
        /// </summary>
        private void OnSettingsRequested()
        {
            var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MediaScene.Settings.exe");
            if (!File.Exists(filePath))
            {
                return;
            }
            System.Diagnostics.Process.Start(filePath);
            Application.Current.Shutdown();

        }

        /// <summary>
        /// Ticks once a second on the dispatcher of the thread that creates it, so it is started
        /// inside Dispatcher.Invoke. Each tick lowers TimerValue; at zero the action runs and the
        /// timer stops. Example: StartTimer(10, OnLaunchRequested) launches on the tenth tick,
        /// about ten seconds later.
        /// </summary>
        private void StartTimer(int duration, Action action)
        {
            var dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += (sender, args) =>
            {
                TimerValue--;
                if (TimerValue == 0)
                {
                    action();
                    StopTimer();
                }
            };
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1);
            TimerValue = duration;
            TimerVisible = true;
            _currentTimer = dispatcherTimer;
            dispatcherTimer.Start();
        }

        /// <summary>
        /// Does nothing when no timer is running, so callers call it without checking before they
        /// change state.
        /// </summary>
        private void StopTimer()
        {
            if (_currentTimer != null)
            {
                _currentTimer.Stop();
                TimerVisible = false;
                _currentTimer = null;
            }
        }

        /// <summary>
        /// Tests connectivity again before subscribing. When offline it still calls
        /// SubscribeLicense and then redraws the tree. When online it shows the subscribing status,
        /// subscribes in the background, and downloads demo data only if the subscription made the
        /// licence active; otherwise it reruns the decision tree.
        /// </summary>
        private void OnApplyKeyAndDownload()
        {
            StopTimer();
            Connected = Common.CheckInternetConnection(10);
            if (!Connected)
            {
                LicenseStatus = SplashScreenMessage.Connection_Failed;
                Task.Run(() =>
                {
                    SubscribeLicense(LicenseKey);
                }).ContinueWith(t =>
                {
                    Task.Run(() =>
                    {
                        ProcessDecisionTree();
                    });
                });
                return;
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                LicenseStatus = SplashScreenMessage.Key_Subscribe;
                IsLoading = true;
            });
            Task.Run(() =>
            {
                SubscribeLicense(LicenseKey);
            }).ContinueWith(task =>
            {
                // LicenseActive was set by SubscribeLicense from the returned result.
                if (LicenseActive)
                {
                    DownloadExtraData();
                }
                else
                {
                    ProcessDecisionTree();
                }
            });

        }

        /// <summary>
        /// Downloads the demo archive into a temp subfolder named after PackageId and extracts it
        /// into the shared application-data path built below. DownloadProgress follows the
        /// WebClient percentage. Whatever the outcome, the completion handler resets the progress
        /// and loading flags and reruns ProcessDecisionTree.
        /// </summary>
        private void DownloadExtraData()
        {
            StopTimer();
            using (var wc = new WebClient())
            {
                LogManager.GetCurrentClassLogger().Info("DownloadExtraData");

                wc.DownloadProgressChanged += (sender, args) => { DownloadProgress = args.ProgressPercentage; };
                // args.Error is rethrown so download and extraction errors share one logging path;
                // either kind leaves _dataDownloaded false, so the button is offered again.
                wc.DownloadFileCompleted += (sender, args) =>
                {
                    try
                    {
                        if (args.Error != null)
                            throw args.Error;
                       Dymbrary.Archive.GzipManager.ExtractZipFile
                        (
                            Path.Combine(Path.GetTempPath(), App.PackageId) + "\\mediascene_data.dym",
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\" + App.PackageId + "\\",
                            null
                        );
                        _dataDownloaded = true;
                    }
                    catch (Exception e1)
                    {
                        LogManager.GetCurrentClassLogger().Error(e1);
                    }

                    LogManager.GetCurrentClassLogger().Info(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\" + App.PackageId + "\\");

                    DownloadProgress = 0;
                    DownloadPossible = false;
                    IsLoading = false;
                    Task.Run(() =>
                    {
                        ProcessDecisionTree();
                    });
                };

                
                // The temp subfolder has to exist before DownloadFileAsync writes the file into
                // it.
                if (!Directory.Exists(Path.Combine(Path.GetTempPath(), App.PackageId)))
                {
                    Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), App.PackageId));
                }

                DownloadProgress = 0;
                DownloadPossible = true;
                IsLoading = true;

                // Buttons are cleared while downloading so no other action can start until the
                // completion handler redraws the tree.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ButtonCollection.Clear();
                    LicenseStatus = SplashScreenMessage.Update_Download;
                });

                // DownloadFileAsync returns at once; completion is reported through
                // DownloadFileCompleted.
                wc.DownloadFileAsync(new Uri("https://downloads.vendor.example/mediascene_data.dym"),
                    Path.Combine(Path.GetTempPath(), App.PackageId) + "\\mediascene_data.dym");
            }
        }

        /// <summary>
        /// Same flow as OnApplyKeyAndDownload without the download: subscribe, then always rerun
        /// the decision tree. Example: a rejected key clears LicenseKey, so the rerun falls into
        /// the no-key branch.
        /// </summary>
        private void OnApplyKey()
        {
            StopTimer();
            Connected = Common.CheckInternetConnection(10);
            if (!Connected)
            {
                LicenseStatus = SplashScreenMessage.Connection_Failed;
                Task.Run(() =>
                {
                    SubscribeLicense(LicenseKey);
                }).ContinueWith(t =>
                {
                    Task.Run(() =>
                    {
                        ProcessDecisionTree();
                    });
                });
                return;
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                LicenseStatus = SplashScreenMessage.Key_Subscribe;
                IsLoading = true;
            });
            Task.Run(() =>
            {
                SubscribeLicense(LicenseKey);
            }).ContinueWith(task =>
            {
                Task.Run(() =>
                {
                    ProcessDecisionTree();
                });
            });
        }

        #region ISplashScreenViewModel Implementation

        /// <summary>
        /// A null result leaves LicenseActive, LicenseKey and LicenseStatus unchanged. On success
        /// the key is saved encrypted along with SceneLimit and PoiPerScene; a rejected key clears
        /// LicenseKey. LicenseStatus is then chosen from res.ErrorNumber.
        /// </summary>
        public override void SubscribeLicense(string licenseKey)
        {
            // Souscription : active la licence
            MediasceneRights res = LicenseManager.SubscribeTo<MediasceneRights>(licenseKey);
            if (res != null)
            {
                LicenseActive = res.Success;
                if (res.Success)
                {
                    // On détecte si on peu écrire le fichier, si non on souscrit pas et on affiche une erreur
                    if (!Bellabex.LicenseCheck.Utils.SaveAndEncryptMediaSceneKey(licenseKey, res.RightDetail.SceneLimit, res.RightDetail.PoiPerScene))
                    {
                        LicenseStatus = SplashScreenMessage.Licence_ErrorEcriture;
                    }
                }
                else
                {
                    LicenseKey = string.Empty;
                }
                SetLicenseStatus(res);
            }
        }

        /// <summary>
        /// With a non-null result, the licence is always marked inactive and LicenseKey is cleared;
        /// the stored key file is deleted on success and on error 5.
        /// </summary>
        public override void UnSubscribeLicense()
        {
            // On se desinscrit : Desactive la licence
            MediasceneRights res = LicenseManager.UnSubscribeTo<MediasceneRights>();
            if (res != null)
            {
                if (res.Success)
                {
                    // Licence desactivé, on supprime le fichier
                    Bellabex.LicenseCheck.Utils.CheckAndDeleteMediaSceneKey();
                }
                else
                {
                    if (res.ErrorNumber == 5)
                    {
                        // Cas d utilisation réservé : le dev delog du site mais le logiciel est toujours installé (pour test)
                        // On enleve la data
                        Bellabex.LicenseCheck.Utils.CheckAndDeleteMediaSceneKey();
                    }
                }
                LicenseActive = false;
                LicenseKey = string.Empty;
                SetLicenseStatus(res);
            }
        }

        /// <summary>
        /// A failed check deletes the stored key and clears LicenseKey, so the next tree run asks
        /// for a key again.
        /// </summary>
        public override void CheckLicense()
        {
            // On verifie l etat de la licence (principalement pour la periode d essai uniquement)
            MediasceneRights res = LicenseManager.CheckRights<MediasceneRights>();
            LicenseActive = res.Success;
            if (!res.Success)
            {
                Bellabex.LicenseCheck.Utils.CheckAndDeleteMediaSceneKey();
                LicenseKey = string.Empty;
            }
            SetLicenseStatus(res);
        }

        /// <summary>
        /// Maps ErrorNumber to a localized message. Example: 5 selects Licence_ErrorAlreadyUse, and
        /// any code not listed falls back to Licence_Error1, the same text as code 1.
        /// </summary>
        private void SetLicenseStatus(MediasceneRights res)
        {
            switch (res.ErrorNumber)
            {
                case -2:
                    LicenseStatus = SplashScreenMessage.Licence_ErrorLogToWebsite;
                    break;
                case 1:
                    LicenseStatus = SplashScreenMessage.Licence_Error1;
                    break;
                case 2:
                    LicenseStatus = SplashScreenMessage.Licence_ErrorInvalide;
                    break;
                case 3:
                    LicenseStatus = SplashScreenMessage.Licence_ErrorApp;
                    break;
                case 5:
                    LicenseStatus = SplashScreenMessage.Licence_ErrorAlreadyUse;
                    break;
                default:
                    LicenseStatus = SplashScreenMessage.Licence_Error1;
                    break;
            }
        }

        #endregion
    }
}
