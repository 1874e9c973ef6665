/*
 * Server version, path and the client version for the server.
 */
namespace BB.Networking
{
	public interface IServerSettings
	{
		string Version { get; }
		string Path { get; }
		string ClientVersionForServer { get; }
	}
}
