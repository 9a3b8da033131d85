/*
 * Loads and holds the scene configuration, either from scene folders in a cache directory or from
 * a password-protected zip archive, and cycles through the loaded scenes. Each load first reads
 * the license rights, which cap the number of scenes and points per scene. When the check fails, a
 * cleanup call runs and default rights are used. The configuration and the current scene index are
 * shared static state. ConfigInstance returns the last loaded configuration, or loads from the
 * cache when there is none, and the extraction helpers write archive content into a per-user
 * folder that UnloadConfig deletes.
 */
using Bellabex.LicenseCheck;
using Bellabex.LicenseCheck.Rights;
using Dymbrary.Utils;
using Ionic.Zip;
using MediaScene.Core.Model;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MediaScene.Core.Utils
{
    public static class ConfigManager
    {
        public const string PackageId = "Mediascene";
        public static string DataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Mediascene\\";
        /// <summary>
        /// -1 means no scene has been returned yet, so the first GetNextScene yields index 0.
        /// </summary>
        static int _currentScene = -1;
        static string _destinationFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Bellabex";
        static AppConfiguration _currentAppConfig;
        private static MediasceneRights _mediaSceneRights;
        /// <summary>
        /// This reads rights that only a load sets, so it must not be read before LoadConfig or
        /// LoadEncryptedConfig.
        /// </summary>
        public static bool IsInDemoMode { get { return !_mediaSceneRights.Success; } }
        private static string ZIP_FILE_LOCATION = @"C:\ProgramData\Bellabex\MediaScene - Copie.zip";

        public static bool IsSwitchable = true;

        /// <summary>
        /// The index wraps around: with 3 scenes, index 2 goes to 0. The configuration must hold at
        /// least one scene.
        /// </summary>
        public static Scene GetNextScene()
        {
            if (_currentScene + 1 < ConfigInstance.Scenes.Count)
                _currentScene++;
            else
                _currentScene = 0;
            return ConfigInstance.Scenes[_currentScene];
        }

        /// <summary>
        /// From -1 or 0 the index jumps to the last scene, so with 3 scenes the first call returns
        /// index 2.
        /// </summary>
        public static Scene GetPreviousScene()
        {
            if (_currentScene - 1 >= 0)
                _currentScene--;
            else
                _currentScene = ConfigInstance.Scenes.Count - 1;
            return ConfigInstance.Scenes[_currentScene];
        }

        private static void GetLicenceRights()
        {
            _mediaSceneRights = LicenseManager.CheckRights<MediasceneRights>();
            if (_mediaSceneRights.Success == false)
            {
                Bellabex.LicenseCheck.Utils.CheckAndDeleteMediaSceneKey();
                _mediaSceneRights = MediasceneRights.GetDefault();
            }
        }

        /// <summary>
        /// Returns null, and leaves any earlier configuration in place, when the cache folder is
        /// missing or has no subfolders.
        /// </summary>
        public static AppConfiguration LoadConfig()
        {
            GetLicenceRights();

            CacheManager.Initialize(DataFolder);

            string currentCachePath = CacheManager.CurrentCache;

            if (!Directory.Exists(currentCachePath) || Directory.GetDirectories(currentCachePath).Length == 0)
                return null;

            var config = new AppConfiguration();
            string[] allScenes = Directory.GetDirectories(currentCachePath);
            config.LogoPath = Directory.GetFiles(currentCachePath).FirstOrDefault(f => Path.GetExtension(f).ToLower() == ".jpg" || Path.GetExtension(f).ToLower() == ".jpeg" || Path.GetExtension(f).ToLower() == ".png" || Path.GetExtension(f).ToLower() == ".bmp");
            // Scenes beyond SceneLimit are ignored, in folder listing order.
            var realAllScenes = allScenes.Take(_mediaSceneRights.RightDetail.SceneLimit);
            foreach (string currentScenePath in realAllScenes)
            {
                var currentScene = new Scene(currentScenePath, _mediaSceneRights.RightDetail.PoiPerScene);
                config.Scenes.Add(currentScene);
            }
            _currentAppConfig = config;

            return config;
        }

        public static AppConfiguration LoadEncryptedConfig()
        {
            GetLicenceRights();

            AppConfiguration currentConfig = null;
            // A null zip is allowed in a using statement. GetArborescence builds its scenes inside
            // its own foreach, so all entries are read while the archive is still open.
            using (ZipFile zip = GetThemeZipFile())
                if (zip != null)
                    currentConfig = GetArborescence(zip.Entries);
            // A missing archive stores null here, so ConfigInstance then falls back to LoadConfig
            // from the cache.
            _currentAppConfig = currentConfig;

            return currentConfig;
        }

        /// <summary>
        /// Returns null when the archive is missing; LoadEncryptedConfig then returns no config.
        /// </summary>
        public static ZipFile GetThemeZipFile()
        {
            if (!File.Exists(ZIP_FILE_LOCATION))
                return null;

            return new ZipFile(ZIP_FILE_LOCATION)
            {
                Password = "<zip-password>"
            };
        }

        /// <summary>
        /// Scene folders are top-level directory entries such as "Root/Scene/", which split into
        /// three parts with an empty last part. Archive order decides which scenes fit under
        /// SceneLimit. The rights must have been read first.
        /// </summary>
        public static AppConfiguration GetArborescence(ICollection<ZipEntry> zipEntries)
        {
            AppConfiguration config = new AppConfiguration();

            var scenes = zipEntries.Where(ze => ze.FileName.Split('/').Length == 3 && ze.FileName.Split('/')[ze.FileName.Split('/').Length - 1] == "").Take(_mediaSceneRights.RightDetail.SceneLimit)
                .Select(zipEntry => new Scene(zipEntry, zipEntries, _mediaSceneRights.RightDetail.PoiPerScene));

            foreach (var currentScene in scenes)
                config.Scenes.Add(currentScene);

            config.ZipEntry = zipEntries;

            return config;
        }

        public static AppConfiguration ConfigInstance
        {
            // While LoadConfig keeps returning null, every access triggers a new load attempt.
            get { return _currentAppConfig ?? LoadConfig(); }
        }

        static void UnzipDatas()
        {
            try
            {
                ExtractZipFile(ZIP_FILE_LOCATION);
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown.
                LogManager.GetCurrentClassLogger().Error("Extraction des données " + ex);
            }
        }

        private static void ExtractZipFile(string zipFileLocation)
        {
            // Deletes the destination folder first, so the extraction starts from an empty folder.
            UnloadConfig();
            using (ZipFile zip = new ZipFile(zipFileLocation) { Password = "<zip-password>" })
                zip.ExtractAll(_destinationFolder);
        }

        public static void ExtractPartZipFile(ZipEntry selectedEntry)
        {
            // Extracts one entry into the same folder and keeps its relative path. Nothing is
            // deleted first.
            selectedEntry.Extract(_destinationFolder);
        }

        public static void UnloadConfig()
        {
            if (Directory.Exists(_destinationFolder))
                Directory.Delete(_destinationFolder, true);
        }

    }
}
