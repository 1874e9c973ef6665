// Stand-in for the AppsFlyer Android SDK binding (Com.Appsflyer): an id made for the run is kept, events are dropped, and with no network the conversion data request fails.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Com.Appsflyer
{
    public interface IAppsFlyerConversionListener : Android.Runtime.IJavaObject
    {
        void OnAppOpenAttribution(IDictionary<string, string> attributionData);
        void OnAttributionFailure(string errorMessage);
        void OnConversionDataFail(string errorMessage);
        void OnConversionDataSuccess(IDictionary<string, Java.Lang.Object> conversionData);
    }

    public class AppsFlyerLib : Java.Lang.Object
    {
        private readonly string _uid = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "-" + Guid.NewGuid().ToString("N").Substring(0, 16);
        private IAppsFlyerConversionListener _listener;

        private AppsFlyerLib()
        {
        }

        public static AppsFlyerLib Instance { get; } = new AppsFlyerLib();

        public string AndroidIdData { get; private set; }

        public string GetAppsFlyerUID(Context context) => _uid;

        public AppsFlyerLib Init(string devKey, IAppsFlyerConversionListener conversionListener, Context context)
        {
            _listener = conversionListener;
            return this;
        }

        public void RegisterConversionListener(Context context, IAppsFlyerConversionListener conversionListener)
        {
            _listener = conversionListener;
        }

        public void UnregisterConversionListener()
        {
            _listener = null;
        }

        public void SetAndroidIdData(string androidId)
        {
            AndroidIdData = androidId;
        }

        /// <summary>Starting asks the server for conversion data; there is no network, so the listener hears of the failure.</summary>
        public void Start(Context context, string devKey)
        {
            _listener?.OnConversionDataFail("No network connection");
        }

        public void LogEvent(Context context, string eventName, IDictionary<string, Java.Lang.Object> eventValues)
        {
        }

        public void UpdateServerUninstallToken(Context context, string token)
        {
        }
    }
}
