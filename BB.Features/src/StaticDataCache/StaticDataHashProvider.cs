/*
 * Returns the static-data protocol hash, using the application setting for the current version as
 * a cache. When that setting has no value, or an empty one, it is filled from
 * StaticDataProtocolUtils.GetProtocolHash before being returned.
 */
using BB.Features.Settings;
using BB.Utils;

namespace BB.Features.StaticDataCache
{
	public class StaticDataHashProvider : IStaticDataHashProvider
	{
		private readonly ApplicationSettings _applicationSettings;

		public StaticDataHashProvider(ApplicationSettings applicationSettings)
		{
			_applicationSettings = applicationSettings;
		}

		public string GetHash()
		{
			var protocolHash = _applicationSettings.CurrentVersionStaticDataProtocolHash;
			if (!protocolHash.HasValue || protocolHash.Value.IsNullOrEmpty())
			{
				protocolHash.Value = StaticDataProtocolUtils.GetProtocolHash();
			}

			return protocolHash.Value;
		}
	}
}
