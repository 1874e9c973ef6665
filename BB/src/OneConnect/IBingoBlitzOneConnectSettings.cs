/*
 * Says whether OneConnect is enabled.
 */
namespace BB.OneConnect
{
	public interface IBingoBlitzOneConnectSettings
	{
		bool OneConnectEnabled { get; }
	}
}
