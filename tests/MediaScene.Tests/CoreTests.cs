/*
 * Tests ConfigManager and SettingsManager on scene folders written to disk, or on a zip built in
 * memory, inside each test's own data folder. Both managers are used through static members, and
 * each test's constructor repoints DataFolder and the cache. For that reason the assembly
 * attribute below turns off parallel test runs. A scene is a folder under the cache, and a POI is
 * a subfolder holding config.xml plus its media.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dymbrary.Utils;
using Ionic.Zip;
using MediaScene.Core.Model;
using MediaScene.Core.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MediaScene.Tests
{
    /// <summary>Core's loading, on data that each test writes in a data folder of its own.</summary>
    public class CoreTests : DataFolderTest
    {
        [Fact]
        public void LoadConfigReadsLogoScenesAndPois()
        {
            var cache = CacheManager.CurrentCache;
            Touch(Path.Combine(cache, "logo.png"));
            var scene = Path.Combine(cache, "Hall");
            // A non-image file beside background.jpg, which the background assert below expects to
            // be passed over.
            Touch(Path.Combine(scene, "notes.txt"));
            Touch(Path.Combine(scene, "background.jpg"));
            WritePoi(Path.Combine(scene, "Pictures"), "Image", "a.jpg", "b.png", "clip.mp4");
            // Each POI folder holds a file of the other media type. The asserts expect Pictures to
            // drop clip.mp4 and Film to drop a.jpg, so media are filtered by the folder's
            // MediaType.
            WritePoi(Path.Combine(scene, "Film"), "Video", "clip.mp4", "a.jpg");
            // A subfolder without config.xml, which is not expected among the POIs.
            Touch(Path.Combine(scene, "NoConfig", "a.jpg"));

            var config = ConfigManager.LoadConfig();

            Assert.Equal(Path.Combine(cache, "logo.png"), config.LogoPath);
            var loaded = Assert.Single(config.Scenes);
            Assert.Equal("Hall", loaded.Name);
            Assert.Equal("background.jpg", Path.GetFileName(loaded.BackgroundPath));
            // Sorted before comparing because the load order of POIs is not asserted.
            Assert.Equal(new[] { "Film", "Pictures" }, loaded.PointsOfInterest.Select(p => p.Name).OrderBy(n => n));
            var pictures = loaded.PointsOfInterest.Single(p => p.Name == "Pictures");
            var screen = Screen.PrimaryScreen.Bounds;
            // PosX and PosY are fractions of the primary screen: on a 1920×1080 screen, 0.5 and
            // 0.25 give X 960 and Y 270.
            Assert.Equal(0.5 * screen.Width, pictures.Position.X);
            Assert.Equal(0.25 * screen.Height, pictures.Position.Y);
            Assert.Equal(20, pictures.Size);
            Assert.Equal("#FF0000", pictures.Color);
            Assert.Equal(EMediaType.Image, pictures.MediaType);
            Assert.Equal(new[] { "a.jpg", "b.png" }, pictures.MediaPaths.Select(Path.GetFileName).OrderBy(n => n));
            var film = loaded.PointsOfInterest.Single(p => p.Name == "Film");
            Assert.Equal(EMediaType.Video, film.MediaType);
            Assert.Equal(new[] { "clip.mp4" }, film.MediaPaths.Select(Path.GetFileName));
        }

        [Fact]
        public void LoadConfigKeepsToTheDemoLimitsAndGivesNullForAnEmptyCache()
        {
            // An empty cache gives null rather than an empty configuration.
            Assert.Null(ConfigManager.LoadConfig());

            foreach (var scene in new[] { "One", "Two", "Three" })
                foreach (var poi in new[] { "a", "b", "c", "d" })
                    WritePoi(Path.Combine(CacheManager.CurrentCache, scene, poi), "Image", "a.jpg");

            // Three scenes of four POIs each are written, and the load is cut to two scenes of
            // three POIs, which also sets IsInDemoMode.
            var config = ConfigManager.LoadConfig();

            Assert.Equal(2, config.Scenes.Count);
            Assert.All(config.Scenes, scene => Assert.Equal(3, scene.PointsOfInterest.Count));
            Assert.True(ConfigManager.IsInDemoMode);
        }

        [Fact]
        public void NextAndPreviousSceneWrapRound()
        {
            foreach (var scene in new[] { "One", "Two" })
                WritePoi(Path.Combine(CacheManager.CurrentCache, scene, "poi"), "Image", "a.jpg");
            var scenes = ConfigManager.LoadConfig().Scenes;

            // Which scene counts as current right after LoadConfig is not pinned down. If the
            // first call does not land on scenes[1], the second must, so scenes[1] is current
            // before the wrap to scenes[0] is checked.
            if (ConfigManager.GetNextScene() != scenes[1])
                Assert.Same(scenes[1], ConfigManager.GetNextScene());
            Assert.Same(scenes[0], ConfigManager.GetNextScene());
            // Going back from scenes[0] wraps round to the last scene, then returns to scenes[0].
            Assert.Same(scenes[1], ConfigManager.GetPreviousScene());
            Assert.Same(scenes[0], ConfigManager.GetPreviousScene());
        }

        [Fact]
        public void GetArborescenceReadsScenesAndPoisOfAZip()
        {
            // In a fresh folder nothing encrypted has been loaded, so this is expected to be null.
            Assert.Null(ConfigManager.LoadEncryptedConfig());
            ConfigManager.LoadConfig();
            var stream = new MemoryStream();
            using (var zip = new ZipFile())
            {
                zip.AddDirectoryByName("root/Hall/");
                zip.AddEntry("root/Hall/background.jpg", new byte[1]);
                zip.AddDirectoryByName("root/Hall/Pictures/");
                // This config gives no Size or Color, only the position and the media type.
                zip.AddEntry("root/Hall/Pictures/config.xml", "<Poi><PosX>0.5</PosX><PosY>0.25</PosY><MediaType>Image</MediaType></Poi>");
                zip.AddEntry("root/Hall/Pictures/a.jpg", new byte[1]);
                zip.AddEntry("root/Hall/Pictures/clip.mp4", new byte[1]);
                // A file under a preview subfolder is not expected among the media, but it is
                // returned as the preview of a.jpg.
                zip.AddEntry("root/Hall/Pictures/preview/a.jpg", new byte[1]);
                zip.Save(stream);
            }
            // Save leaves the stream at its end, so it is rewound before ZipFile.Read.
            stream.Position = 0;

            using (var zip = ZipFile.Read(stream))
            {
                var config = ConfigManager.GetArborescence(zip.Entries);

                var scene = Assert.Single(config.Scenes);
                Assert.Equal("Hall", scene.Name);
                // Paths stay as zip entry names with forward slashes.
                Assert.Equal("root/Hall/background.jpg", scene.BackgroundPath);
                var poi = Assert.Single(scene.PointsOfInterest);
                Assert.Equal("Pictures", poi.Name);
                // The position is kept as the raw fractions (0.5, 0.25), unlike LoadConfig, which
                // scales them to the screen.
                Assert.Equal(new System.Windows.Point(0.5, 0.25), poi.Position);
                Assert.Equal(new[] { "root/Hall/Pictures/a.jpg" }, poi.MediaPaths);
                Assert.Equal("root/Hall/Pictures/preview/a.jpg", poi.GetPreviewEncryptedFile(poi.MediaPaths[0]));
            }
        }

        [Fact]
        public void GetPreviewFileFindsThePreviewOfTheSameBaseName()
        {
            // The previews are listed b.png before a.png and their extensions differ from the
            // images'. The match must go by base name "a", not by listing order or by the full
            // name.
            WritePoi(Path.Combine(CacheManager.CurrentCache, "Hall", "Pictures"), "Image", "a.jpg", "b.jpg", "Preview/b.png", "Preview/a.png");
            var poi = ConfigManager.LoadConfig().Scenes[0].PointsOfInterest[0];
            var media = poi.MediaPaths.Single(m => Path.GetFileName(m) == "a.jpg");

            var preview = poi.GetPreviewFile(media);

            Assert.Equal("a.png", Path.GetFileName(preview));
            Assert.True(File.Exists(preview));
        }

        [Fact]
        public void SettingsAreReadFromTheCurrentCacheWithDefaultsAndTimerFloors()
        {
            // With no Settings.xml in the fresh cache, the defaults are: closable, logo hidden,
            // switch 10 and idle 90.
            SettingsManager.GetData();
            Assert.True(SettingsManager.IsClosable);
            Assert.True(SettingsManager.IsLogoHidden);
            Assert.Equal(10, SettingsManager.SwitchTimer);
            Assert.Equal(90, SettingsManager.IdleTimer);

            File.WriteAllText(Path.Combine(CacheManager.CurrentCache, "Settings.xml"),
                "<Settings><SwitchTimer>3</SwitchTimer><IdleTimer>2</IdleTimer><IsClosable>False</IsClosable><IsLogoHidden>False</IsLogoHidden></Settings>");
            SettingsManager.GetData();
            Assert.False(SettingsManager.IsClosable);
            Assert.False(SettingsManager.IsLogoHidden);
            // Values below the floors are read as written; the floors only apply when the timers
            // start.
            Assert.Equal(3, SettingsManager.SwitchTimer);
            Assert.Equal(2, SettingsManager.IdleTimer);

            // Each timer is started and then stopped at once, and only its interval is checked: 3
            // s becomes 10 s and 2 s becomes 5 s.
            SettingsManager.StartSceneTimer(null);
            SettingsManager.StartPoiMinimizerTimer(null);
            SettingsManager.SceneSwitcher.Stop();
            SettingsManager.POIMinimizerTimer.Stop();
            Assert.Equal(TimeSpan.FromSeconds(10), SettingsManager.SceneSwitcher.Interval);
            Assert.Equal(TimeSpan.FromSeconds(5), SettingsManager.POIMinimizerTimer.Interval);
        }
    }
}
