/*
 * Fallback server version, client version and server path used when dynamic config is not ready or
 * lacks them.
 */
namespace BB.Networking
{
	public class DefaultServerSettings
    {
        public const string DefaultVersion = "bingo2-v2-bingoblitz";

        public const string DefaultClientVersionForServer = "4.66.1";

        public const string DefaultServerPath = "https://game-server.example/";
    }
}
