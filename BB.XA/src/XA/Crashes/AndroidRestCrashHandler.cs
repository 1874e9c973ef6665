/*
 * Android crash handler built on the shared REST crash handler, with an Android metadata provider
 * and its own proxy configurator created at construction. Monitoring subscribes to both the
 * Android runtime and the AppDomain unhandled-exception events. When unmanaged crashes are
 * handled, it also starts Breakpad in the current crash directory. Each event handler logs memory
 * usage and the exception, collects the crash and exits. Exit ends the process after running the
 * base exit logic.
 */
using System;
using System.Diagnostics;
using Android.Content;
using Android.Runtime;
using BB.App.Crashes;
using BB.Crashes;
using BB.Crashes.Metadata;
using BB.Environment;
using BB.Logging;
using Core;
using Core.App;
using Core.Network;
using Core.Storage;
using Telrania.Breakpad.Xamarin.Android;
using XLog;

namespace BB.XA.Crashes;

internal sealed class AndroidRestCrashHandler : RestCrashHandler
{
    private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AndroidRestCrashHandler), LogCategory.Core);
    private readonly Context _context;

    public AndroidRestCrashHandler(Context context, IApp app, ICrashHandlerUtils crashHandlerUtils, IDirectory crashReportsDirectory)
        : base(app, crashHandlerUtils, crashReportsDirectory, new AndroidCrashMetadataProvider(context, crashHandlerUtils), CreateProxyConfigurator(context))
    {
        _context = context;
    }

    protected override void StartCrashMonitoring()
    {
        base.StartCrashMonitoring();

        AndroidEnvironment.UnhandledExceptionRaiser += OnAndroidEnvironmentUnhandledExceptionRaiser;
        AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;

        if (HandleUnmanagedCrashes)
        {
            Log.Trace("Initializing Breakpad crash handler...");
            Breakpad.Initialize(CrashService.Current.CurrentCrashDirectoryPath);
            Log.Trace("Breakpad crash handler initialized");
        }
    }

    protected override void BuildCrashDescriptionHeader(CrashDescriptionHeaderBuilder headerBuilder)
    {
        base.BuildCrashDescriptionHeader(headerBuilder);
    }

    protected override bool IgnoreUnobservedException(Exception exception)
    {
        // https://stackoverflow.com/questions/56239018/what-could-cause-this-exception-androidenvironment-unhandledexceptionraiser-and 
        if (exception is AggregateException aggregateException &&
            aggregateException.InnerException is ObjectDisposedException objectDisposedException)
        {
            // Only an ObjectDisposedException for MobileAuthenticatedStream that is wrapped
            // directly in an AggregateException is ignored. Any other inner exception or object
            // name is reported.
            return objectDisposedException.ObjectName == "MobileAuthenticatedStream";
        }

        return false;
    }

    protected override void Exit(Exception e)
    {
        base.Exit(e);

        // Kill ends the process right away, and System.Environment.Exit with code 10 follows it.
        Process.GetCurrentProcess().Kill();
        System.Environment.Exit(10);
    }

    private void OnAndroidEnvironmentUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
    {
        InstrumentMemoryUsage();
        (string details, Exception logException) = CrashLogExceptionUtils.GetCrashLogData(e.Exception);
        Log.Fatal($"AndroidEnvironment.UnhandledExceptionRaiser. UtcNow is {DateTime.UtcNow:s}." + details,
            logException);
        CollectCrash(e.Exception);
        Exit(e.Exception);
    }

    private void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        InstrumentMemoryUsage();

        // A thrown object that is not an Exception is wrapped in an AppException carrying its
        // text, so collection and exit always receive an Exception.
        Exception exception = e.ExceptionObject as Exception ?? new AppException($"ExceptionObject -> {e.ExceptionObject}");
        Log.Fatal($"AppDomain.CurrentDomain.UnhandledException. UtcNow is {DateTime.UtcNow:s}.",
            exception);
        CollectCrash(exception);
        Exit(exception);
    }

    private static IProxyConfigurator CreateProxyConfigurator(Context context)
    {
        // This method is static because it runs inside the base constructor call. It builds its
        // own network and proxy monitors from the current thread context instead of taking them
        // from the container.
        var threadEnvironment = ThreadEnvironment.CreateFromCurrentContext();
        return new ProxyConfigurator(
            new ProxyStatusMonitor(context, threadEnvironment, new NetworkStatusMonitor(context, threadEnvironment)));
    }

    private static void InstrumentMemoryUsage()
    {
        // Failures while reading memory usage are swallowed so they cannot interrupt crash
        // handling.
        try
        {
            Log.Info($"MemoryUsage: {(int)AndroidDeviceUtils.MemoryUsageMb} Mb");
        }
        catch
        {
        }
    }
}
