/*
 * Checks that a crash saved by a previous run is sent to the game server's crash endpoint when
 * AndroidRestCrashHandler initializes. The test points the crash reporting settings at a local
 * server and writes one fatal crash report, built with AndroidCrashMetadataProvider, into the
 * crash storage. It then initializes the handler with an app secret and waits for a POST that
 * carries the exception's message. The assertions also cover the app-secret header, a managedError
 * marker in the body, and CrashService reporting a crash in the last session.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.App;
using BB.Assets;
using BB.Crashes;
using BB.Crashes.Metadata;
using BB.Features.Crashes;
using BB.XA.Crashes;
using Core.App;
using Core.Storage;
using GameServer;
using Xunit;

namespace BB.App.GooglePlay.Tests
{
    public class CrashReportingTests
    {
        /// <summary>
        /// Each event starts with an empty delegate, so raising it never hits a null delegate.
        /// </summary>
        private sealed class HostApp : IApp
        {
            public event Action Paused = delegate { };
            public event Action Resumed = delegate { };
            public event Action Stopped = delegate { };
        }

        [Fact]
        public async Task The_crash_handler_sends_the_crash_of_the_last_run_to_the_game_server()
        {
            var root = Path.Combine(Path.GetTempPath(), "g29-crash-" + Guid.NewGuid().ToString("N"));
            // Every path lives under one GUID-named root, so the single recursive delete in
            // finally removes them all.
            var paths = new Paths
            {
                Game = Path.Combine(root, "game"), Cache = Path.Combine(root, "cache"), Logs = Path.Combine(root, "logs"),
                CrashReports = Path.Combine(root, "crashes"), Assets = Path.Combine(root, "assets"), AnrReports = Path.Combine(root, "anrs")
            };
            var directories = new Directories(paths, new XStorage());
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using var server = new GameServerStandIn($"http://localhost:{port}/");
            server.Start();
            try
            {
                // The game stores the reporting endpoint its configuration names: the server on this machine.
                var utils = new CrashHandlerUtils(directories);
                var settings = utils.GetCrashReportingSettings();
                // The endpoint is the local server's base URL followed by crashes, so the report
                // goes to the server the test is watching.
                settings.EndpointUrl = server.BaseUrl + "crashes";
                // A retry count of one keeps a failed send from repeating many times within the 20
                // second wait.
                settings.SendRetryCount = 1;

                // The last run crashed and left its report in the crash storage.
                var context = new Application();
                var metadata = new AndroidCrashMetadataProvider(context, utils);
                // The report is written before the handler exists, as a previous process would
                // have left it. Fatal marks it as a crash that ended that run.
                new CrashStorage(directories.CrashReports).WriteCrash("last-run", new CrashMetadata
                {
                    Id = Guid.NewGuid().ToString("D"),
                    SessionId = "last-session",
                    Details = metadata.GetDetailsMetadata(),
                    Device = metadata.GetDeviceMetadata(),
                    Exception = metadata.GetExceptionMetadata(new InvalidOperationException("crash of the last run")),
                    Description = "last log",
                    Fatal = true
                });

                var handler = new AndroidRestCrashHandler(context, new HostApp(), utils, directories.CrashReports);
                // Initialize receives the app secret, and the test expects the same value back in
                // the request's app-secret header.
                handler.Initialize("crash-app");

                var report = await server.WaitForRequestAsync(r => r.Body.Contains("crash of the last run"), TimeSpan.FromSeconds(20));
                Assert.NotNull(report);
                Assert.Equal("POST", report.Method);
                Assert.Equal("crash-app", report.Headers["app-secret"]);
                Assert.Contains("managedError", report.Body);
                // The test never sets up CrashService.Current itself, so this checks state that
                // the handler's initialization left behind.
                Assert.True(await CrashService.Current.HasCrashedInLastSessionAsync());
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
