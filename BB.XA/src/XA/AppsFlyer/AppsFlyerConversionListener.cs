/*
 * Receives AppsFlyer attribution callbacks as a Java object. Every callback logs its arguments,
 * and maps are rendered through UriQueryBuilder for the log. Only successful conversion data is
 * also forwarded to the event aggregator given to the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Analytics.AppsFlyer;
using BB.Logging;
using Com.Appsflyer;
using Core.Http;
using Java.Lang;
using XLog;

namespace BB.XA.AppsFlyer
{
	public class AppsFlyerConversionListener : Object, IAppsFlyerConversionListener
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AppsFlyerConversionListener));
		private readonly AppsFlyerEventAggregator _appsFlyerEventAggregator;
		

		public AppsFlyerConversionListener(AppsFlyerEventAggregator appsFlyerEventAggregator)
		{
			_appsFlyerEventAggregator = appsFlyerEventAggregator;
		}

		public void OnAppOpenAttribution(IDictionary<string, string> paramMap)
		{
			string paramMapAsString = UriQueryBuilder.Build(paramMap, false);
			Log.Info(LogCategory.ThirdParty, $"{nameof(OnAppOpenAttribution)}(" + $"{nameof(paramMap)} = {paramMapAsString}" + ")");
		}

		public void OnAttributionFailure(string paramString)
		{
			Log.Info(LogCategory.ThirdParty, $"{nameof(OnAttributionFailure)}(" + $"{nameof(paramString)} = {paramString}" + ")");
		}

		public void OnConversionDataFail(string paramString)
		{
			Log.Info(LogCategory.ThirdParty, $"{nameof(OnConversionDataFail)}(" + $"{nameof(paramString)} = {paramString}" + ")");
		}

		public void OnConversionDataSuccess(IDictionary<string, Object> paramMap)
		{
			// Values arrive as Java objects and may be null, so each one becomes its string form
			// and null stays null. This lets the same map be both logged and raised as plain
			// strings.
			var paramMapWithValuesAsStrings = paramMap.ToDictionary(item => item.Key, item => item.Value?.ToString());
			string paramMapAsString = UriQueryBuilder.Build(paramMapWithValuesAsStrings, false);

			Log.Info(LogCategory.ThirdParty, $"{nameof(OnConversionDataSuccess)}(" + $"{nameof(paramMap)} = {paramMapAsString}" + ")");

			// Subscribers receive the string-valued copy, not the original map.
			_appsFlyerEventAggregator.ConversationInfoReceived.Raise(paramMapWithValuesAsStrings);
		}
	}
}
