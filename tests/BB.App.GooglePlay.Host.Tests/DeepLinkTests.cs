using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using BB.Features.Crashes;
using BB.Features.DeepLinks.Common;
using BB.Features.Settings;
using BB.Features.Tests;
using Core.Settings;
using Core.Storage;
using GameServer;
using Ioc;
using Xunit;

namespace BB.App.GooglePlay.Host.Tests
{
    public class DeepLinkTests
    {
        /// <summary>The launcher activity; the test only looks at the game it runs.</summary>
        private sealed class LauncherActivity : GooglePlayMainActivity
        {
            public BingoBlitzGame RunningGame => Game;
        }

        [Fact]
        public async Task A_link_the_launcher_activity_is_opened_with_reaches_the_games_deep_link_dispatch()
        {
            // The host as examples/GameHost sets it up: a fresh personal folder, a blank placeholder package and the
            // game's settings pointing its configuration, event stream and crash reports at the server stand-in on this machine.
            var home = Path.Combine(Path.GetTempPath(), "h29-link-" + Guid.NewGuid().ToString("N"));
            System.Environment.SetEnvironmentVariable("HOME", home);
            var gameDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.DoNotVerify);
            var package = Path.Combine(AppContext.BaseDirectory, "assets", "package.zip");
            if (!File.Exists(package))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(package));
                using var zip = ZipFile.Open(package, ZipArchiveMode.Create);
                zip.CreateEntry("assets/builtin/splash/");
                zip.CreateEntry("assets/builtin/loading/");
                using var resolution = new StreamWriter(zip.CreateEntry("resolution/scene.resolution").Open());
                resolution.WriteLine("720");
            }

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var server = new GameServerStandIn($"http://localhost:{port}/");
            server.Start();
            var settings = new XStorage().OpenDirectory(Path.Combine(gameDir, "Settings"));
            var gameSettings = new ApplicationSetttingsProvider(new FilePerKeyValueStorage(settings, new JsonObjectSerializer()));
            gameSettings.GetOrCreateProperty("ProdConfigUrl", "").Value = server.BaseUrl.TrimEnd('/') + GameServerStandIn.ConfigPath;
            gameSettings.GetOrCreateProperty("EventStreamServiceUrl", "").Value = server.BaseUrl.TrimEnd('/') + GameServerStandIn.EventsPath;
            new StoredCrashReportingSettings(new ApplicationSetttingsProvider(new FilePerKeyValueStorage(settings, new SimpleObjectSerializer())))
                .EndpointUrl = server.BaseUrl.TrimEnd('/') + GameServerStandIn.CrashReportsPath;

            // The player opens a link of the game: Android creates the launcher activity with the link's intent.
            const string link = "bingoblitz://open?externalurl=https%3A%2F%2Fexample.com%2Fnews";
            var host = new Instrumentation();
            host.CallApplicationOnCreate(new GooglePlayApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
            var activity = new LauncherActivity { Intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(link)) };
            host.CallActivityOnCreate(activity, null);
            host.CallActivityOnStart(activity);
            host.CallActivityOnResume(activity);
            var game = activity.RunningGame;
            await AgeGateTests.TickUntil(game, () => game.Container != null);

            // What the game's deep-link dispatch stored for its handler (which subscribes with replay once signed in).
            var links = new List<string>();
            game.Container.Resolve<DeepLinksStorage>().AddDeepLink.SubscribeWithReplay(links.Add);
            Assert.Equal(new[] { link }, links);
            host.CallActivityOnPause(activity);
            host.CallActivityOnStop(activity);
            host.CallActivityOnDestroy(activity);
        }
    }
}
