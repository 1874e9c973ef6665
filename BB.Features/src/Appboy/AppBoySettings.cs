/*
 * Reads the Appboy API key from dynamic config once; the field is marked CanBeNull, so users must
 * handle a missing key.
 */
using DynamicConfig;
using JetBrains.Annotations;

namespace BB.Features.Appboy
{
	public class AppboySettings
	{
		[CanBeNull]
		public readonly string ApiKey;

		public AppboySettings([NotNull] IDynamicConfig dynamicConfig)
		{
			ApiKey = dynamicConfig.Get<string>("appboy:api_key");
		}
	}
}
