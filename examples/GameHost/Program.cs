// The game's host example: it does the Android host's part of the start and no more. It starts the game server
// stand-in on this machine and points the game's configuration setting at it, creates the application and calls
// OnCreate, creates the launcher activity and drives OnCreate/OnStart/OnResume on the host stand-in, lets the engine
// stand-in tick the game, and prints what the game did: its log (the controllers it started) and the requests the
// server received. Usage: dotnet run --project examples/GameHost [seconds to run, default 20] [guest: as a returning
// guest, whose last login was a guest's, so the game logs in at once]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using BB.App.GooglePlay;
using BB.Features.Communication;
using BB.Features.Crashes;
using BB.Features.Settings;
using Core.Settings;
using Core.Storage;
using GameHost;
using GameServer;

var seconds = args.Length > 0 ? int.Parse(args[0]) : 20;

// The game keeps its files in the host's personal folder ($HOME here): a fresh one for this run.
var home = Path.Combine(Path.GetTempPath(), "gamehost-" + Guid.NewGuid().ToString("N"));
Directory.CreateDirectory(home);
Environment.SetEnvironmentVariable("HOME", home);

// The game's folder (MainApplication takes the personal folder, which it finds only when the folder exists).
var gameDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify);
Directory.CreateDirectory(gameDir);

// The package's assets: a blank placeholder (PlaceholderPackage); the server's map of the remote assets lists them too.
var packages = PlaceholderPackage.Write(Path.Combine(AppContext.BaseDirectory, "assets", "package.zip"));

var probe = new TcpListener(IPAddress.Loopback, 0);
probe.Start();
var port = ((IPEndPoint)probe.LocalEndpoint).Port;
probe.Stop();
using var server = new GameServerStandIn($"http://localhost:{port}/");
server.ListAssetPackages(packages);
server.Start();

// The setting the game reads its configuration's address from (GameServerUrlsProvider), in the game's settings folder,
// the event stream's address before the configuration names it, and the crash reports' address (the crash reporter's own
// settings), all on the server stand-in.
var settingsFolder = new XStorage().OpenDirectory(Path.Combine(gameDir, "Settings"));
var settings = new ApplicationSetttingsProvider(new FilePerKeyValueStorage(settingsFolder, new JsonObjectSerializer()));
settings.GetOrCreateProperty("ProdConfigUrl", "").Value = server.BaseUrl.TrimEnd('/') + GameServerStandIn.ConfigPath;
settings.GetOrCreateProperty("EventStreamServiceUrl", "").Value = server.BaseUrl.TrimEnd('/') + GameServerStandIn.EventsPath;
new StoredCrashReportingSettings(new ApplicationSetttingsProvider(new FilePerKeyValueStorage(settingsFolder, new SimpleObjectSerializer())))
    .EndpointUrl = server.BaseUrl.TrimEnd('/') + GameServerStandIn.CrashReportsPath;
if (args.Length > 1 && args[1] == "guest")
    settings.GetOrCreateProperty("LastLoginType", LoginMode.None).Value = LoginMode.Guest;
Console.WriteLine($"host: game server stand-in at {server.BaseUrl}, game folder {gameDir}");

// Android runs the application and the activity on its main thread, whose looper is the thread's synchronization
// context; here that is a single-threaded context (on a background thread) that runs what is posted to it between the
// frames. The run ends with the activity's destruction, whatever the game still has in flight (Android ends the
// process then too); an exception the game does not handle reaches its crash handler, which ends the process.
var mainContext = new Nito.AsyncEx.AsyncContext();
mainContext.SynchronizationContext.OperationStarted(); // the looper runs as long as the process
var run = mainContext.Factory.StartNew(async () =>
{
    var host = new Instrumentation();
    var application = new GooglePlayApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
    host.CallApplicationOnCreate(application);
    var activity = new GooglePlayMainActivity();
    host.CallActivityOnCreate(activity, null);
    host.CallActivityOnStart(activity);
    host.CallActivityOnResume(activity);

    // The engine's frames: about 60 a second for the given time.
    var end = DateTime.UtcNow.AddSeconds(seconds);
    while (DateTime.UtcNow < end)
    {
        activity.Tick(TimeSpan.FromMilliseconds(16));
        await Task.Delay(16);
    }

    host.CallActivityOnPause(activity);
    host.CallActivityOnStop(activity);
    host.CallActivityOnDestroy(activity);
}).Unwrap();
new Thread(mainContext.Execute) { IsBackground = true, Name = "main" }.Start();
run.GetAwaiter().GetResult();

foreach (var request in server.Requests)
{
    Console.WriteLine($"server: {request.Method} {request.Path}");
}
