/*
 * Holds core HTTP settings, a network check interval and a list of minimal response times in
 * milliseconds. These are built either from dynamic config or as a static default instance.
 */
using System;
using Core.Http;
using Core.Utils;
using DynamicConfig;
using static Core.Http.HttpSettings;

namespace BB.Networking
{
	public class BingoHttpSettings : IClientHttpSettings
	{
		public HttpSettings CoreHttpSettings { get; }
		public int[] MinimalResponseTimesInMs { get; }

		public int NetworkCheckIntervalMs { get; }
		
		private static readonly TimeSpan HttpDefaultTimeout = TimeSpan.FromSeconds(30);
		
		/// <summary>
		/// Backs DefaultSettings with a 30-second timeout, both compressions off, an empty
		/// response-time list, and NetworkCheckIntervalMs left at 0.
		/// </summary>
		private BingoHttpSettings()
		{
			CoreHttpSettings = new HttpSettings
			{
				HttpTimeout = HttpDefaultTimeout,
				IsCompressionDeflateEnabled = false,
				IsCompressionGzipEnabled = false
			};

			MinimalResponseTimesInMs = Array<int>.Empty;
		}

		public BingoHttpSettings(IDynamicConfig dynamicConfig)
		{
			// The timeout key is read as whole seconds, e.g. 15 gives 15 s. The single
			// "http:compression" flag sets both deflate and gzip.
			CoreHttpSettings = new HttpSettings
			{
				HttpTimeout = TimeSpan.FromSeconds(dynamicConfig.Get<int>(
					                                   "http:timeout")),
				IsCompressionDeflateEnabled = dynamicConfig.Get<bool>(
					"http:compression"),
				IsCompressionGzipEnabled = dynamicConfig.Get<bool>(
					"http:compression")
			};

			NetworkCheckIntervalMs =
				dynamicConfig.Get<int>("http:network_check_interval_ms");
			MinimalResponseTimesInMs =
				dynamicConfig.GetArrayOf<int>("http:minimal_wait_time_between_invalid_requests_ms");
		}

		public static readonly BingoHttpSettings DefaultSettings = new BingoHttpSettings();
	}
}
