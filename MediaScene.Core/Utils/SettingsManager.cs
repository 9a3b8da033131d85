/*
 * Reads display settings from Settings.xml in the current cache folder and runs two dispatcher
 * timers: one switches scenes, the other fires after idle time to minimize points of interest.
 * GetData must run before the timers start, because their intervals come from the values it reads.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using System.Xml.Linq;

namespace MediaScene.Core.Utils
{
    public class SettingsManager
    {
        public static DispatcherTimer SceneSwitcher;
        public static DispatcherTimer POIMinimizerTimer;

        private const string TAG_SWITCH_TIMER = "SwitchTimer";
        private const string TAG_IDLE_TIMER = "IdleTimer";
        private const string TAG_IS_CLOSABLE = "IsClosable";
        private const string TAG_IS_LOGO_HIDDEN = "IsLogoHidden";

        public static bool IsClosable;
        public static bool IsLogoHidden;
        public static int IdleTimer;
        public static int SwitchTimer;
        public static volatile bool ThreadInterruptor;

        /// <summary>
        /// Stopping and then starting gives the timer a full new interval. A timer that has not
        /// been created yet is ignored.
        /// </summary>
        public static void RestartTimer(DispatcherTimer timer)
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Start();
            }
        }
        /// <summary>
        /// Looks for a direct child of the root element with the given name. A missing file or a
        /// missing element gives defaultValue.
        /// </summary>
        public static string GetSettings(string currentSetting, string defaultValue)
        {
            string settingsPath = Dymbrary.Utils.CacheManager.CurrentCache + "\\";

            if (!File.Exists(settingsPath + "Settings.xml"))
                return defaultValue;

            XElement settingsElement = XElement.Load(settingsPath + "Settings.xml").Elements().FirstOrDefault(s => s.Name == currentSetting);

            if (settingsElement != null)
                return settingsElement.Value;
            
            return defaultValue;
        }

        public static void GetData()
        {
            Dymbrary.Utils.CacheManager.Initialize(ConfigManager.DataFolder);

            // bool.Parse accepts "true" or "false" in any letter case. Other text throws a
            // FormatException.
            IsClosable = bool.Parse(GetSettings(TAG_IS_CLOSABLE, "true"));
            IsLogoHidden = bool.Parse(GetSettings(TAG_IS_LOGO_HIDDEN, "true"));
            SwitchTimer = Convert.ToInt32(GetSettings(TAG_SWITCH_TIMER, "10"));
            IdleTimer = Convert.ToInt32(GetSettings(TAG_IDLE_TIMER, "90"));
        }

        public static void StartSceneTimer(EventHandler dispatcherTimerOnTick)
        {
            SceneSwitcher = new DispatcherTimer();
            // SwitchTimer counts seconds, with a floor of 10: a setting of 4 gives 10 seconds and
            // 30 gives 30 seconds.
            SceneSwitcher.Interval = new TimeSpan(0, 0, 0, Math.Max(10, SwitchTimer));
            SceneSwitcher.Tick += dispatcherTimerOnTick;
            SceneSwitcher.Start();
        }

        public static void StartPoiMinimizerTimer(EventHandler dispatcherTimerOnTick)
        {
            POIMinimizerTimer = new DispatcherTimer();
            // IdleTimer counts seconds, with a floor of 5.
            POIMinimizerTimer.Interval = new TimeSpan(0, 0, 0, Math.Max(5, IdleTimer));
            POIMinimizerTimer.Tick += dispatcherTimerOnTick;
            POIMinimizerTimer.Start();
        }
    }
}
