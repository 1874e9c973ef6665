/*
 * Reads the OneConnect enabled flag once from dynamic config at construction; later config changes
 * are not picked up.
 */
using DynamicConfig;

namespace BB.OneConnect
{
	public class BingoBlitzOneConnectSettings : IBingoBlitzOneConnectSettings
	{
		public bool OneConnectEnabled { get; }
		
		public BingoBlitzOneConnectSettings(IDynamicConfig dynamicConfig)
		{
			OneConnectEnabled = dynamicConfig.Get<bool>("one_connect:enabled");
		}
	}
}
