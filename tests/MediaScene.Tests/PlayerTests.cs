/*
 * Tests the player's view models on a scene built by LoadScene. Data goes from
 * ConfigManager.LoadConfig through SceneViewModel.LoadDatas into one view model per POI. The tests
 * check POI selection, fullscreen and closing against ConfigManager.IsSwitchable, slide-show
 * navigation, and the main window's setup from Settings.xml and the logo.
 */
using System.IO;
using System.Linq;
using Dymbrary.Utils;
using MediaScene.Core.Model;
using MediaScene.Core.Utils;
using MediaScene.Lite.ViewModels;
using Xunit;

namespace MediaScene.Tests
{
    /// <summary>The player's view models, on a configuration that each test writes.</summary>
    public class PlayerTests : DataFolderTest
    {
        /// <summary>
        /// Writes one scene "Hall" into the current cache. It holds an image POI with two images
        /// and same-named previews, and a video POI with a clip and a png preview. It returns the
        /// view model for the first loaded scene.
        /// </summary>
        private SceneViewModel LoadScene()
        {
            var scene = Path.Combine(CacheManager.CurrentCache, "Hall");
            Touch(Path.Combine(scene, "background.jpg"));
            WritePoi(Path.Combine(scene, "Pictures"), "Image", "a.jpg", "b.jpg", "Preview/a.jpg", "Preview/b.jpg");
            WritePoi(Path.Combine(scene, "Film"), "Video", "clip.mp4", "Preview/clip.png");
            var viewModel = new SceneViewModel();
            viewModel.LoadDatas(ConfigManager.LoadConfig().Scenes[0]);
            return viewModel;
        }

        [Fact]
        public void ASceneOpensOnePoiAtATimeAndSwitchesOnlyWhenAllAreClosed()
        {
            var scene = LoadScene();
            // Image POIs are expected as SlideShowViewModel and video POIs as VideoViewModel, one
            // of each here.
            var pictures = scene.Pois.OfType<SlideShowViewModel>().Single();
            var film = scene.Pois.OfType<VideoViewModel>().Single();
            Assert.Equal("background.jpg", Path.GetFileName(scene.Background));
            Assert.Equal(pictures.Images.Select(Path.GetFileName), pictures.Previews.Select(Path.GetFileName));
            Assert.All(pictures.Previews, preview => Assert.True(File.Exists(preview)));
            Assert.Equal("clip.mp4", Path.GetFileName(film.Source));
            Assert.Equal("clip.png", Path.GetFileName(film.Preview));

            // While a POI is selected, scenes must not switch.
            pictures.SelectionChanged.Execute(null);
            Assert.Equal(EPoiState.Selected, pictures.State);
            Assert.False(ConfigManager.IsSwitchable);

            // Selecting a second POI unselects the first, so only one is open at a time.
            film.SelectionChanged.Execute(null);
            Assert.Equal(EPoiState.Unselected, pictures.State);
            Assert.False(pictures.IsSelected);
            Assert.True(film.IsSelected);

            film.FullscreenCommand.Execute(null);
            Assert.Same(film, scene.FullscreenPoi);
            Assert.Equal(EPoiState.Medium, film.State);

            // Closing the fullscreen POI clears FullscreenPoi, unselects it and allows switching
            // again, since no POI is left open.
            film.CloseCommand.Execute(null);
            Assert.Null(scene.FullscreenPoi);
            Assert.Equal(EPoiState.Unselected, film.State);
            Assert.True(ConfigManager.IsSwitchable);

            pictures.SelectionChanged.Execute(null);
            // CloseAll likewise unselects every POI and allows switching again.
            scene.CloseAll();
            Assert.False(pictures.IsSelected);
            Assert.True(ConfigManager.IsSwitchable);
        }

        [Fact]
        public void ASlideShowMovesThroughItsImagesAndWrapsRound()
        {
            var pictures = LoadScene().Pois.OfType<SlideShowViewModel>().Single();
            var first = pictures.Source;
            // The starting image is not pinned down, so second is whichever of the two images is
            // not showing.
            var second = pictures.Images.Single(image => image != first);

            pictures.NextCommand.Execute(null);
            Assert.Equal(second, pictures.Source);
            // With two images, a second Next wraps back to the first.
            pictures.NextCommand.Execute(null);
            Assert.Equal(first, pictures.Source);
            // The command takes the image path as its parameter.
            pictures.ShowImageCommand.Execute(second);
            Assert.Equal(second, pictures.Source);
        }

        [Fact]
        public void TheMainWindowShowsTheFirstSceneWithTheSettingsAndRotates()
        {
            Touch(Path.Combine(CacheManager.CurrentCache, "logo.png"));
            LoadScene();
            // No timers are given, so only the close button and logo flags come from this file:
            // False hides the close button and shows the logo.
            File.WriteAllText(Path.Combine(CacheManager.CurrentCache, "Settings.xml"),
                "<Settings><IsClosable>False</IsClosable><IsLogoHidden>False</IsLogoHidden></Settings>");

            var window = new MainWindowViewModel();
            // Both timers are stopped right after the window is built, so neither ticks during the
            // checks below.
            SettingsManager.SceneSwitcher.Stop();
            SettingsManager.POIMinimizerTimer.Stop();

            Assert.Equal(2, window.CurrentScene.Pois.Count);
            Assert.False(window.IsCloseButtonVisible);
            Assert.True(window.IsLogoVisible);
            Assert.Equal("logo.png", Path.GetFileName(window.LogoPath));
            Assert.True(window.IsInDemoMode);
            // Each execution toggles the state between Rotated and Normal.
            window.RotateCommand.Execute(null);
            Assert.Equal(Rotate.Rotated, window.RotateState);
            window.RotateCommand.Execute(null);
            Assert.Equal(Rotate.Normal, window.RotateState);
        }
    }
}
