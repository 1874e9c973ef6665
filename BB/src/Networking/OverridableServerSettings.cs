/*
 * Server version, path and client version come from dynamic config if it is already initialized.
 * Otherwise they start from the DefaultServerSettings values and are refreshed by the aggregator's
 * Updated event. Dispose unsubscribes that handler.
 */
using System;
using BB.DynamicConfig;
using DynamicConfig;

namespace BB.Networking
{
	public class OverridableServerSettings : IServerSettings, IDisposable
	{
		private readonly DynamicConfigEventAggregator _eventAggregator;
		
		public OverridableServerSettings(IUpdatableDynamicConfig updatableDynamicConfig,
			DynamicConfigEventAggregator eventAggregator)
		{
			_eventAggregator = eventAggregator;
			
			// The subscription is made only in the else branch; after that, each Updated event
			// re-parses all three values.
			if (updatableDynamicConfig.IsInitialized)
			{
				ParseSettings(updatableDynamicConfig);
			}
			else
			{
				Version = DefaultServerSettings.DefaultVersion;
				Path = DefaultServerSettings.DefaultServerPath;
				ClientVersionForServer = DefaultServerSettings.DefaultClientVersionForServer;
				
				_eventAggregator.Updated.Subscribe(OnDynamicConfigUpdated);
			}
		}

		public void Dispose()
		{
			_eventAggregator.Updated.Unsubscribe(OnDynamicConfigUpdated);
		}
		
		public string Version { get; private set; }
		public string Path { get; private set; }
		public string ClientVersionForServer { get; private set; }

		private void OnDynamicConfigUpdated(IDynamicConfig dynamicConfig)
		{
			ParseSettings(dynamicConfig);
		}

		private void ParseSettings(IDynamicConfig dynamicConfig)
		{
			string baseUrl = dynamicConfig.Get<string>("stage_data:base_url");
			Version = dynamicConfig.TryGet<string>("stage_data:server_version", out var version) ? version : DefaultServerSettings.DefaultVersion;
			// E.g. base "S/" and version "v2" give "S/v2/"; base_url is read with Get and has no
			// fallback, unlike the two TryGet keys.
			Path = baseUrl + Version + "/";
			ClientVersionForServer = dynamicConfig.TryGet<string>("stage_data:client_version_for_server", out var clientVersion) ? clientVersion : DefaultServerSettings.DefaultClientVersionForServer;
		}
	}
}
