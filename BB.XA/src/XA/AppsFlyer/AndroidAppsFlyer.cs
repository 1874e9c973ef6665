/*
 * Wraps the AppsFlyer SDK singleton for Android. The constructor reads the device's AppsFlyer id
 * at once and builds the conversion listener. InitializeAsync schedules SDK setup on the
 * activity's UI thread only on its first call. Setup registers the listener, then initialises and
 * starts the SDK with the configured key, passes the device identifier and logs an initial event.
 * Dispose unregisters the listener from the SDK and then disposes it.
 */
using System;
using System.Threading.Tasks;
using BB.Device;
using BB.Features.Analytics.AppsFlyer;
using BB.Logging;
using Com.Appsflyer;
using XLog;

namespace BB.XA.AppsFlyer;

public class AndroidAppsFlyer : IAppsFlyer, IDisposable
{
    private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AndroidAppsFlyer));
    private readonly Android.App.Activity _activity;
    private readonly AppsFlyerSettings _settings;
    private readonly IDeviceInfo _deviceInfo;
    private readonly IAppsFlyerConversionListener _conversionListener;
    private Task _initializeTask;

    public AndroidAppsFlyer(
        Android.App.Activity activity,
        AppsFlyerSettings settings,
        IDeviceInfo deviceInfo,
        AppsFlyerEventAggregator appsFlyerEventAggregator)
    {
        _activity = activity;
        _settings = settings;
        _deviceInfo = deviceInfo;
        SetAppsFlyerId();

        _conversionListener = new AppsFlyerConversionListener(appsFlyerEventAggregator);
    }

    public string AppsFlyerId { get; private set; }

    /// <summary>
    /// The first task is cached in the field, so later calls return that same task and
    /// StartTracking is queued only once.
    /// </summary>
    public Task InitializeAsync() => _initializeTask ??= InitializeOnceAsync();

    public void Dispose()
    {
        AppsFlyerLib.Instance.UnregisterConversionListener();
        _conversionListener.Dispose();
    }

    private Task InitializeOnceAsync()
    {
        Log.Trace(LogCategory.ThirdParty, $"{nameof(InitializeOnceAsync)}");
        _activity.RunOnUiThread(StartTracking);

        // Completes at once, so awaiting it does not wait for StartTracking to run on the UI
        // thread.
        return Task.CompletedTask;
    }

    private void StartTracking()
    {
        Log.Trace(LogCategory.ThirdParty, $"{nameof(StartTracking)}");

        AppsFlyerLib instance = AppsFlyerLib.Instance;
        instance.RegisterConversionListener(_activity.Application, _conversionListener);
        instance.Init(_settings.AppsFlyerKey, _conversionListener, _activity.Application);
        instance.SetAndroidIdData(_deviceInfo.DeviceUniqueIdentifier);
        instance.Start(_activity.Application, _settings.AppsFlyerKey);
        Log.Info(LogCategory.ThirdParty, "Tracking started.");
        TrackInitialEvent();
    }

    private void TrackInitialEvent()
    {
        AppsFlyerLib.Instance.LogEvent(_activity, null, null);
    }

    private void SetAppsFlyerId()
    {
        AppsFlyerId = AppsFlyerLib.Instance.GetAppsFlyerUID(_activity);
    }
}
