/*
 * Starts the settings application: it sets up default logging, shuts itself down when another
 * process of the same name is already running after bringing that process's window to the front,
 * and logs each exception that reaches the UI dispatcher.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using Dymbrary.Utils;
using Bellabex.LicenseCheck.Rights;
using NLog;

namespace MediaScene.Settings
{
	public partial class App : Application
	{
		public static readonly string MediaScenePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Dymension\\MediaScene";
		public static MediasceneRights MediaSceneRights;

		[DllImport("User32.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);

		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);

			NLogHelper.SetDefaultConfig();

			IsAppAlreadyRunning();

			ShutdownMode = ShutdownMode.OnMainWindowClose;
			DispatcherUnhandledException += OnDispatcherUnhandledException;
		}

		void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs dispatcherUnhandledExceptionEventArgs)
		{
			// Handled is left false, so after logging the exception still goes on to the default
			// WPF handling.
			LogManager.GetCurrentClassLogger().Error(dispatcherUnhandledExceptionEventArgs.Exception.Message, dispatcherUnhandledExceptionEventArgs.Exception);
		}

		private static void IsAppAlreadyRunning()
		{
			var currentProcess = Process.GetCurrentProcess();

			// Matches by process name and skips this process's own Id; with several other
			// instances only the first one found is used.
			var openExe = Process.GetProcessesByName(currentProcess.ProcessName).ToList().FirstOrDefault(proc => proc.Id != currentProcess.Id);
			if (openExe != null)
			{
				// La fenêtre est déjà ouverte, la mettre au premier plan
				SetForegroundWindow(openExe.MainWindowHandle);
				System.Windows.Application.Current.Shutdown();
			}
		}
	}
}
