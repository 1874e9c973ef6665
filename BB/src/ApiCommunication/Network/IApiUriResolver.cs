namespace ApiCommunication.Network
{
    /// <summary>
    /// Gives the URL of an RPC method on the current server.
    /// </summary>
    public interface IApiUriResolver
    {
        string Resolve(RpcAddress rpcAddress);

        string Resolve(string method);
    }
}
