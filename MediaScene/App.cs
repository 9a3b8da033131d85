/*
 * Starts the WPF application: it sets up logging, queues a Squirrel auto-update when the app was
 * installed that way, shows a splash screen and waits for the splash screen's LaunchRequested
 * event. On launch it initializes the cache over the data folder and moves older data into the
 * current cache when a Settings.xml sits at the data folder root. It then loads configuration on a
 * background task and, back on the dispatcher, runs the MEF bootstrapper. When the bootstrapper
 * signals Initialized, the main window is shown and the splash screen is hidden and released. The
 * _running flag lets only one launch request start this sequence; it is cleared again only when
 * loading fails.
 */
#region Using Directives

using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Bellabex.LicenseCheck;
using Bellabex.LicenseCheck.Rights;
using Bellabex.Modules.SplashScreen.ViewModels;
using Bellabex.Modules.SplashScreen.Views;
using Dymbrary.Extensions;
using Dymbrary.Utils;
using MediaScene.Core.Utils;
using NLog;
using Squirrel;
using Application = System.Windows.Application;
using File = System.IO.File;
using GenericRights = Bellabex.LicenseCheck.Rights.GenericRights;
using SplashScreen = Bellabex.Modules.SplashScreen.Views.SplashScreen;
using Utils = Bellabex.LicenseCheck.Utils;

#endregion

namespace MediaScene
{
    /// <summary>
    /// Interaction logic for App
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Squirrel package id; the splash screen also uses it to name the temp subfolder and the
        /// shared application-data subfolder for the demo data download.
        /// </summary>
        public static string PackageId = "Mediascene";
        /// <summary>
        /// Set by the first launch request that passes the check and reset to false only on a
        /// failure, so a later LaunchRequested can try again.
        /// </summary>
        private bool _running;
        /// <summary>
        /// Used for one launch only: it is set to null once the main window has been shown.
        /// </summary>
        private SplashScreen _splashScreen = new SplashScreen();

        protected override void OnStartup(StartupEventArgs e)
        {
            // Shutdown follows the main window, which the Bootstrapper assigns; hiding the splash
            // screen does not end the process.
            Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
            NLogHelper.SetDefaultConfig();
            SystemHelper.IsAppAlreadyRunning();

            base.OnStartup(e);

            // Squirrel check 
            string installPath;
            // installPath is meaningful only when this returns true; the update is queued at
            // Render priority so OnStartup carries on without waiting for it.
            if (AutoUpdaterUtils.IsInstalledWithSquirrel(PackageId, out installPath))
            {
                Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                    AutoUpdaterUtils.AutoUpdate(PackageId, installPath, null, null, null, ShortcutLocation.AppRoot)));
            }

            // Unhandled exceptions on the UI dispatcher are passed to the logger.
            DispatcherUnhandledException += OnDispatcherUnhandledException;

            // ViewModel is assigned before Show so the window can bind to it; Initialize reads the
            // stored key and connectivity and starts the decision flow that eventually raises
            // LaunchRequested.
            _splashScreen.ViewModel = new SplashScreenViewModel();
            _splashScreen.Show();
            _splashScreen.ViewModel.Initialize();
            _splashScreen.ViewModel.LaunchRequested += async (sender, args) =>
            {
                // The cache must be set up first, because DataMigrationNeeded and MigrateData work
                // with CacheManager.CurrentCache.
                CacheManager.Initialize(ConfigManager.DataFolder);

                // Migration runs on a thread-pool task and is awaited, so configuration is loaded
                // only after the data has been moved.
                if (DataMigrationNeeded())
                {
                    await Task.Run(() =>
                    {
                        MigrateData();
                    });
                }

                if (!_running)
                {
                    _running = true;
                    try
                    {
                        // Configuration is loaded off the UI thread; the continuation then hands
                        // bootstrapper creation back to the dispatcher because the bootstrapper
                        // builds WPF windows.
                        Task.Run(() =>
                        {
                            ConfigManager.LoadConfig();
                        }).ContinueWith(task =>
                        {
                            // A faulted load logs the exception and clears _running so another
                            // launch request can retry; the bootstrapper is not started.
                            if (task.IsFaulted)
                            {
                                LogManager.GetCurrentClassLogger().Error(task.Exception);
                                _running = false;
                                return;
                            }
                            Dispatcher.Invoke(() =>
                            {
                                var bootstrapper = new Bootstrapper();
                                // Subscribed before Run because the Bootstrapper raises
                                // Initialized from InitializeShell, which runs during Run.
                                bootstrapper.Initialized += (initSender, initArgs) =>
                                {
                                    Current.MainWindow.Show();
                                    try
                                    {
                                        SystemHelper.RemoveWindowsGesture(Current.MainWindow);
                                    }
                                    catch (Exception e1)
                                    {
                                        LogManager.GetCurrentClassLogger().Error(e1);
                                    }

                                    // The splash screen is hidden only after the main window is
                                    // visible.
                                    _splashScreen.Hide();
                                    _splashScreen = null;
                                };
                                bootstrapper.Run();
                            });
                        });
                    }
                    catch (Exception e1)
                    {
                        LogManager.GetCurrentClassLogger().Error(e1);
                        _running = false;
                    }
                }
            };
        }

        /// <summary>
        /// A Settings.xml directly in the data folder marks data that has not yet been moved; once
        /// MigrateData has moved the root files, this check returns false on later runs.
        /// </summary>
        private bool DataMigrationNeeded()
        {
            return File.Exists(Path.Combine(ConfigManager.DataFolder, "Settings.xml"));
        }

        private void MigrateData()
        {
            try
            {
                
                // Both listings are taken before anything moves, so the loops work on a fixed
                // snapshot.
                var dirs = Directory.GetDirectories(ConfigManager.DataFolder);
                var files = Directory.GetFiles(ConfigManager.DataFolder);

                foreach (var dir in dirs)
                {
                    // Folders whose full path contains "cache" stay where they are; an existing
                    // folder of the same name in the current cache is deleted first because
                    // Directory.Move throws when the target exists.
                    if (!dir.Contains("cache"))
                    {
                        if (Directory.Exists(Path.Combine(CacheManager.CurrentCache,Path.GetFileName(dir))))
                        {
                            Directory.Delete(Path.Combine(CacheManager.CurrentCache, Path.GetFileName(dir)),true);
                        }
                        Directory.Move(dir, Path.Combine(CacheManager.CurrentCache, Path.GetFileName(dir)));
                    }
                }

                foreach (var file in files)
                {
                    // Files whose path contains this fixed identifier stay in the data folder;
                    // every other file is copied with overwrite and then deleted, which acts as a
                    // move that replaces any existing target.
                    if (!file.Contains("cbd370b2-eb77-3d9c-aa03-f2ed34a486fc"))
                    {
                        File.Copy(file, Path.Combine(CacheManager.CurrentCache, Path.GetFileName(file)),true);
                        File.Delete(file);
                    }
                }
            }
            catch (Exception)
            {
                // Any I/O failure propagates to the awaited Task.Run in the launch handler.
                throw;
            }
        }
        
        protected override void OnExit(ExitEventArgs e)
        {
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs dispatcherUnhandledExceptionEventArgs)
        {
            LogManager.GetCurrentClassLogger().Error(dispatcherUnhandledExceptionEventArgs.Exception.Message, dispatcherUnhandledExceptionEventArgs.Exception);
        }
    }
}
