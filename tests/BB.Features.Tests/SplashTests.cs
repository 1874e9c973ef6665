/*
 * Checks that a downloaded splash recorded as the last one, but whose package can't be shown, is
 * replaced by the built-in splash, and that hiding leaves nothing behind. The test builds a
 * temporary folder holding an empty built-in splash folder and an empty cache folder named as the
 * last splash. It wires settings, content and cache over that folder, then shows the splash and
 * hides it, checking the scene and the settings after each step.
 */
using System;
using System.IO;
using System.Linq;
using BB.Assets;
using BB.Features.Resources.Remote.Default;
using BB.Features.Settings;
using BB.Features.Splash;
using BB.Features.Splash.Views;
using BB.Features.Storage.Cache;
using ContentSystem;
using Core.Settings;
using Core.Storage;
using Monosyne;
using Monosyne.Platform;
using Monosyne.Scene.V3;
using Monosyne.Storage;
using Xunit;

namespace BB.Features.Tests
{
    public class SplashTests
    {
        /// <summary>
        /// Passes null to the base Game constructor, which gives the nodes and the content builder
        /// below a game to belong to.
        /// </summary>
        private class TestGame : Game
        {
            public TestGame() : base(null)
            {
            }
        }

        [Fact]
        public void Splash_falls_back_to_the_built_in_one_when_the_downloaded_one_fails_and_hides()
        {
            // A GUID-named folder per run keeps repeated or parallel runs from sharing files; the
            // finally block deletes the whole tree.
            var root = Path.Combine(Path.GetTempPath(), "g18-splash-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "assets", "builtin", "splash"));
            // A downloaded splash recorded as complete whose package is gone: it can't be shown.
            Directory.CreateDirectory(Path.Combine(root, "cache", "SplashScreen"));
            try
            {
                var game = new TestGame();
                var storage = new XStorage();
                var cache = storage.OpenDirectory(Path.Combine(root, "cache"));
                var settingsProvider = new ApplicationSetttingsProvider(
                    new FilePerKeyValueStorage(storage.OpenDirectory(Path.Combine(root, "settings")), new JsonObjectSerializer()));
                var applicationSettings = new ApplicationSettings(settingsProvider, new Random(1));
                var splashSettings = new SplashSettings(settingsProvider);
                // Dynamic splash is on and the last splash path names the empty SplashScreen cache
                // folder, so Show tries the downloaded splash before the built-in one.
                splashSettings.IsDynamicSplashEnabled.Value = true;
                splashSettings.LastSplashPath.Value = "SplashScreen";
                var screenSettings = new ScreenSettings(new DisplayMode(1920, 1080), applicationSettings.ResolutionHeight.Value);

                var content = new DynamicContentProvider(new ContentProvider(new ContentHierarchy(
                    new ContentHierarchyBuilder(new ContentBuilder(game)).Build(new FileStorage(Path.Combine(root, "assets"))), null)));
                // The built-in splash scene holds its background.
                var builtIn = content.Get("builtin/splash").ContentManager.Load<ContainerNode>("background.object");
                // The sprite is added to the very instance the content manager returned; the
                // assertion after Show checks that this same object became the background content.
                builtIn.AddChild(new SpriteNode(game) { Id = "background" });

                var gameNode = new ContainerNode(game);
                var splash = new DefaultSplash(gameNode, screenSettings, applicationSettings, splashSettings,
                    new DefaultResourceSettings(settingsProvider, new CacheCleaner(cache)), cache, content, content, "builtin/splash");

                splash.Show();
                Assert.Same(builtIn, splash.Background.Content);
                Assert.Single(gameNode.Children);
                // After the fallback the recorded path is null, so the unusable downloaded splash
                // is no longer remembered in the settings.
                Assert.Null(splashSettings.LastSplashPath.Value);

                // Hide detaches the splash from the game node and clears Background, so both
                // assertions check that nothing is left.
                splash.Hide();
                Assert.Empty(gameNode.Children);
                Assert.Null(splash.Background);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
