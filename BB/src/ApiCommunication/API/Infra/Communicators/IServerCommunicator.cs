using System;
using ApiCommunication.Network;

namespace ApiCommunication.API.Infra.Communicators
{
    /// <summary>
    /// Reads a server reply into a uniform response; the delegate deserializes the body as the
    /// type it is given.
    /// </summary>
    public interface IServerCommunicator
    {
        UniformResponse<T> ProcessResponse<T>(Func<Type, object> responseDataDelegate);
    }
}
