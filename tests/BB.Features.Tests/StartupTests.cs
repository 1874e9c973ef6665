/*
 * Checks the app's start in two tests. The first loads the framework and feature module lists into
 * one Autofac container and passes if Build does not throw. The second runs the early bootstrapper
 * over temporary paths, then checks which directories the platform object received. It then
 * registers the bootstrapper's modules in a container and writes a last user id through the game's
 * settings. After the container is disposed, it reads that id back through the crash handler the
 * platform was given.
 */
using System;
using System.IO;
using System.Linq;
using BB.Features;
using BB.Assets;
using BB.Features.Bootstrap;
using BB.Features.Composition;
using BB.Features.Settings;
using Core.App;
using Core.Storage;
using Ioc;
using Ioc.Autofac;
using XLog;
using XLog.Categories;
using XLog.Formatters;
using Xunit;

namespace BB.Features.Tests
{
    public class StartupTests
    {
        /// <summary>The host application as the platform creates it: nothing happens on its own.</summary>
        private class HostApp : IBingoApp
        {
            /// <summary>
            /// Each event starts with an empty delegate, so raising it never meets a null handler
            /// list.
            /// </summary>
            public event Action Paused = delegate { };
            public event Action Resumed = delegate { };
            public event Action Stopped = delegate { };
        }

        /// <summary>The platform's part: it creates the app and takes what the bootstrapper hands it.</summary>
        private class Platform : IEarlyInitializer, ILogConfiguration, IAppConfig
        {
            /// <summary>
            /// Set by Initialize; the test reads the directories and the crash handler through this
            /// field after the bootstrapper has run.
            /// </summary>
            public EarlyBootstrapper Initialized;
            public string CrashApplicationId => "crash-app";
            public IBingoApp CreateApp() => new HostApp();
            /// <summary>
            /// The bootstrapper calls this during its own Initialize, and the test asserts that it
            /// passed itself.
            /// </summary>
            public void Initialize(EarlyBootstrapper earlyBootstrapper) => Initialized = earlyBootstrapper;

            public void AddTargets(LogConfig config, LineFormatter formatter, LogLevel minLevel, LogLevel maxLevel,
                ICategoryFormatter categoryFormatter)
            {
            }
        }

        /// <summary>
        /// The game's BB.Features composition lists (FrameworkModules, FeaturesModules) load into one container: each module's
        /// registrations are of types that implement the services they are registered as.
        /// </summary>
        [Fact]
        public void The_framework_and_feature_modules_load_into_one_container()
        {
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                // Framework modules load before feature modules into the same builder, so both
                // lists end up in one container.
                foreach (var module in new FrameworkModules().Modules.Concat(new FeaturesModules().Modules))
                {
                    module.Load(builder);
                }

                // There is no Assert here: the test passes when Build completes without throwing.
                builder.Build();
            }
        }

        [Fact]
        public void Bootstrapper_hands_the_platform_the_game_directories_and_a_crash_handler_that_reads_the_games_settings()
        {
            var root = Path.Combine(Path.GetTempPath(), "g18-startup-" + Guid.NewGuid().ToString("N"));
            var paths = new Paths
            {
                Game = Path.Combine(root, "game"), Cache = Path.Combine(root, "cache"), Logs = Path.Combine(root, "logs"),
                CrashReports = Path.Combine(root, "crashes"), Assets = Path.Combine(root, "assets"), AnrReports = Path.Combine(root, "anrs")
            };
            var storage = new XStorage();
            var platform = new Platform();
            try
            {
                // The same platform object is passed three times, as the early initializer, the
                // log configuration and the app config.
                var bootstrapper = new EarlyBootstrapper(paths, storage, new Directories(paths, storage), platform, platform, platform);
                bootstrapper.Initialize();

                Assert.Same(bootstrapper, platform.Initialized);
                // The directories handed to the platform wrap exactly the paths given in Paths,
                // compared as strings.
                Assert.Equal(paths.CrashReports, platform.Initialized.Directories.CrashReports.Path);
                Assert.Equal(paths.AnrReports, platform.Initialized.Directories.AnrReports.Path);

                using (IContainer container = new AutofacContainer())
                {
                    var builder = container.CreateBuilder();
                    new EarlyBootstrapperModule(bootstrapper).Load(builder);
                    new DirectoriesModule().Load(builder);
                    new SettingsModule().Load(builder);
                    // The JSON serializer is registered by hand for
                    // Core.Settings.IObjectSerializer, next to the settings module.
                    builder.Register<Core.Settings.IObjectSerializer, JsonObjectSerializer>();
                    builder.Build();

                    // The app the bootstrapper created is the single instance behind both IApp and
                    // IBingoApp.
                    Assert.Same(bootstrapper.App, container.Resolve<IApp>());
                    Assert.Same(bootstrapper.App, container.Resolve<IBingoApp>());

                    // The game keeps the last player in its settings; after a crash the handler the
                    // platform was given reports that player.
                    var settings = new ApplicationSettings(container.Resolve<ApplicationSetttingsProvider>(), new Random(1));
                    settings.LastUserId.Value = "4711";
                }

                // This is checked after the container is disposed: the settings folder exists
                // under the game directory, and the crash handler still reads the id written
                // through the container's settings provider.
                Assert.True(Directory.Exists(Path.Combine(paths.Game, "Settings")));
                Assert.Equal("4711", platform.Initialized.CrashHandlerUtils.GetLastUserId());
            }
            finally
            {
                // The Exists check covers a failure that happens before any folder was created.
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }
    }
}
