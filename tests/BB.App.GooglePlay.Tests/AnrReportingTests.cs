/*
 * Checks end to end that a freeze recorded by an earlier run reaches the game server's event
 * stream over HTTP. First the test writes what that run would have left on disk: settings that
 * enable ANR reporting and point the event stream at the local server's events path, and one
 * stored ANR. It then composes the event stream through EventStreamModule and initializes it from
 * those settings. Only after that does it start AndroidAnrHandler, flush the shared
 * LateInitializeEventStreamProvider stream and wait for a POST whose body carries the stored stack
 * frame. The shared stream is invalidated and the temporary folders are deleted in every outcome.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using BB.App;
using BB.App.EventStreaming;
using BB.App.EventStreaming.Composition;
using BB.Assets;
using BB.Features.ANRs.Settings;
using BB.Features.Bootstrap;
using BB.Features.Settings;
using BB.Features.Tests;
using BB.XA.ANRs;
using Core.Settings;
using Core.Storage;
using EventStream;
using GameServer;
using Ioc;
using Ioc.Autofac;
using Xunit;

namespace BB.App.GooglePlay.Tests
{
    public class AnrReportingTests
    {
        /// <summary>
        /// Each event starts with an empty delegate, so raising it never hits a null delegate even
        /// when nothing subscribed. Stop raises Stopped, which lets the test signal that the app
        /// stopped.
        /// </summary>
        private sealed class HostApp : IBingoApp
        {
            public event Action Paused = delegate { };
            public event Action Resumed = delegate { };
            public event Action Stopped = delegate { };
            public void Stop() => Stopped();
        }

        [Fact]
        public async Task The_anr_handler_sends_the_freeze_of_the_last_run_to_the_game_servers_event_stream()
        {
            // A fresh GUID-named folder keeps repeated or parallel runs from reading each other's
            // settings and ANRs. The finally block deletes the whole folder recursively.
            var root = Path.Combine(Path.GetTempPath(), "g24-anr-" + Guid.NewGuid().ToString("N"));
            var storage = new XStorage();
            var settingsDirectory = storage.OpenDirectory(Path.Combine(root, "settings"));
            var anrDirectory = storage.OpenDirectory(Path.Combine(root, "anrs"));
            // Binding to port 0 makes the OS pick a free loopback port. The listener is stopped at
            // once so the server can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using var server = new GameServerStandIn($"http://localhost:{port}/");
            server.Start();
            try
            {
                // What an earlier run stored: ANR reporting on, the event stream at the server on this machine, and a freeze.
                var settingsProvider = new ApplicationSetttingsProvider(new FilePerKeyValueStorage(settingsDirectory, new JsonObjectSerializer()));
                // TrimEnd drops the base URL's trailing slash so it is not doubled when EventsPath
                // is appended. The assertion below compares the request path with EventsPath
                // alone.
                settingsProvider.GetOrCreateProperty("EventStreamServiceUrl", "").Value = server.BaseUrl.TrimEnd('/') + GameServerStandIn.EventsPath;
                AnrReportingSettingsUtils.GetAnrReportingSettings(settingsDirectory).IsEnabled = true;
                new AndroidAnrStorage(anrDirectory).Write(new AndroidAnrModel
                {
                    TimeWithoutResponse = TimeSpan.FromSeconds(5),
                    OccuredTime = new DateTime(2026, 12, 13, 22, 0, 0),
                    OrdinalNumber = 1,
                    MainThread = new AndroidThreadModel { ThreadDescription = "thread=main", ThreadStackTrace = "  at Game.FrozenFrame" },
                    ThreadsWithEmptyStackTraces = new AndroidThreadModel[0],
                    ThreadsWithNonEmptyStackTraces = new AndroidThreadModel[0]
                });

                // The game's event stream as its module composes it, started from the stored settings.
                using (IContainer container = new AutofacContainer())
                {
                    var builder = container.CreateBuilder();
                    new EventStreamModule().Load(builder);
                    builder.RegisterInstance(settingsProvider);
                    builder.RegisterInstance(new ApplicationSettings(settingsProvider, new Random(1)));
                    builder.Register<GameServerUrlsProvider>().SingleInstance();
                    // The one static LateInitializeEventStreamProvider.EventStream object is
                    // registered both as the stream and as its late initializer. ExternallyOwned
                    // keeps the container's disposal away from this shared instance, which the
                    // finally block handles instead.
                    builder.RegisterInstance<IEventStream>(LateInitializeEventStreamProvider.EventStream).ExternallyOwned();
                    builder.RegisterInstance<IEventStreamLateInitializer>(LateInitializeEventStreamProvider.EventStream).ExternallyOwned();
                    builder.RegisterInstance<Func<HttpClient>>(() => new HttpClient());
                    builder.RegisterInstance(TournamentsTests.Answers.Of<IInstrumentationFacade>());
                    builder.Build();
                    // Initialize runs after Build and before the handler starts, so the stream is
                    // configured from the stored URL before any ANR event is published.
                    container.Resolve<IEventStreamService>().Initialize();

                    var app = new HostApp();
                    new AndroidAnrHandler(app, anrDirectory, settingsDirectory).Initialize();
                    // Flush is called so that events the stream has buffered are sent now rather
                    // than left queued.
                    LateInitializeEventStreamProvider.EventStream.Flush();

                    // Waits up to 20 seconds for a request whose body contains the stored frame's
                    // name. The next line requires that such a request arrived.
                    var report = await server.WaitForRequestAsync(r => r.Body.Contains("Game.FrozenFrame"), TimeSpan.FromSeconds(20));
                    Assert.NotNull(report);
                    Assert.Equal("POST", report.Method);
                    Assert.Equal(GameServerStandIn.EventsPath, report.Path);
                    // The ANR storage reads back empty after the send, so the report that was
                    // delivered is no longer on disk to be sent again.
                    Assert.Empty(new AndroidAnrStorage(anrDirectory).ReadAll());
                    // The game stops the ANR watchdog when it stops.
                    app.Stop();
                }
            }
            finally
            {
                // The stream is static and shared across tests, so it is invalidated here whether
                // the assertions passed or not.
                LateInitializeEventStreamProvider.EventStream.Invalidate();
                Directory.Delete(root, true);
            }
        }
    }
}
