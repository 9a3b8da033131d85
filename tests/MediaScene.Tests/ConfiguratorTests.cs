/*
 * Checks that loading the configurator's main-settings view model writes Settings.xml into the
 * current cache with default values, and that the player's SettingsManager then reads those same
 * values back. It also checks the order and messages of CanSave's validation. Each test starts in
 * an empty data folder set up by DataFolderTest.
 */
using System.IO;
using Dymbrary.Utils;
using MediaScene.Core.Utils;
using MediaScene.Settings.ViewModels;
using Xunit;

namespace MediaScene.Tests
{
    /// <summary>The configurator's main settings, which the player reads back.</summary>
    public class ConfiguratorTests : DataFolderTest
    {
        [Fact]
        public void LoadWritesTheDefaultSettingsThatThePlayerReadsToo()
        {
            var settings = new MainSettingsViewModel();

            // The cache is a fresh, empty folder here, so the Settings.xml asserted next can only
            // have been written by Load itself.
            settings.Load(CacheManager.CurrentCache);

            Assert.True(File.Exists(Path.Combine(CacheManager.CurrentCache, "Settings.xml")));
            Assert.Equal(60, settings.SwitchTimer);
            Assert.Equal(30, settings.IdleTimer);
            Assert.False(settings.IsClosable);
            Assert.False(settings.IsLogoHidden);
            Assert.Null(settings.LogoPath);
            // With no Settings.xml, SettingsManager gives 10 and 90 (see CoreTests). Getting 60
            // and 30 here shows that the player reads the file the configurator just wrote.
            SettingsManager.GetData();
            Assert.Equal(60, SettingsManager.SwitchTimer);
            Assert.Equal(30, SettingsManager.IdleTimer);
        }

        [Fact]
        public void CanSaveAsksForALogoAndTimersAboveTheirFloors()
        {
            var logo = Path.Combine(CacheManager.CurrentCache, "logo.png");
            Touch(logo);
            var settings = new MainSettingsViewModel { LogoPath = logo, SwitchTimer = 10, IdleTimer = 5 };
            // The timers sit exactly at 10 and 5, and the check passes with an empty message, so
            // both floors allow the value equal to the floor.
            Assert.True(settings.CanSave(out var errorMsg));
            Assert.Equal("", errorMsg);

            // A missing logo fails with the image message and also raises PicNotFilled.
            settings.LogoPath = null;
            Assert.False(settings.CanSave(out errorMsg));
            Assert.Equal("Champs image incorrect", errorMsg);
            Assert.True(settings.PicNotFilled);

            settings.LogoPath = logo;
            settings.IdleTimer = 4;
            Assert.False(settings.CanSave(out errorMsg));
            Assert.Equal("Le temps de mise en veille des pins doit être supérieur à 5 secondes", errorMsg);

            // IdleTimer is still 4, yet the message now names the scene timer, so the switch-timer
            // check comes before the idle-timer check.
            settings.SwitchTimer = 9;
            Assert.False(settings.CanSave(out errorMsg));
            Assert.Equal("Le temps de changement des scènes doit être supérieur à 10 secondes", errorMsg);
        }
    }
}
