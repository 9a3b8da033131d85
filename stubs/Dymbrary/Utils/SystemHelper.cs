// Stand-in for Dymbrary.Utils.SystemHelper of the maker's library.
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;

namespace Dymbrary.Utils
{
    public static class SystemHelper
    {
        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>Brings another running copy of this program to the front and shuts this one down.</summary>
        public static void IsAppAlreadyRunning()
        {
            var currentProcess = Process.GetCurrentProcess();
            var openExe = Process.GetProcessesByName(currentProcess.ProcessName).FirstOrDefault(proc => proc.Id != currentProcess.Id);
            if (openExe != null)
            {
                SetForegroundWindow(openExe.MainWindowHandle);
                Application.Current.Shutdown();
            }
        }

        /// <summary>Turns off the touch gestures and feedback of Windows on a kiosk window.</summary>
        public static void RemoveWindowsGesture(Window window)
        {
            Stylus.SetIsPressAndHoldEnabled(window, false);
            Stylus.SetIsFlicksEnabled(window, false);
            Stylus.SetIsTapFeedbackEnabled(window, false);
            Stylus.SetIsTouchFeedbackEnabled(window, false);
        }
    }
}
