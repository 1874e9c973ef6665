/*
 * Provides no connection type, because GetNetworkType returns null.
 */
namespace BB.Features.Network
{
	public class DefaultNetworkConnectionTypeProvider : INetworkConnectionTypeProvider
	{
		public string GetNetworkType()
		{
			return null;
		}
	}
}
