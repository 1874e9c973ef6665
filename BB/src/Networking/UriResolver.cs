using ApiCommunication.Network;

namespace BB.Networking
{
	/// <summary>
	/// Builds request URLs by appending a method name to the current server path.
	/// </summary>
	public class UriResolver : IApiUriResolver
    {
        private readonly IServerSettings _serverSettings;

        public UriResolver(IServerSettings serverSettings)
        {
            _serverSettings = serverSettings;
        }

        /// <summary>
        /// Get the URI for an RPC address on the configured server path.
        /// </summary>
        /// <param name="rpcAddress">RPC address</param>
        public string Resolve(RpcAddress rpcAddress)
        {
            // Path is read on every call, so a config update that changes it applies to the next
            // request.
            return _serverSettings.Path + rpcAddress.RpcMethod;
        }
        
        public string Resolve(string method)
        {
            return _serverSettings.Path + method;
        }
    }
}
