/*
 * Reads the response body directly as T, with no envelope, timestamp or status handling; the
 * delegate is asked for typeof(T), and its result is cast to T.
 */
using ApiCommunication.Network;
using ApiCommunication.API.Infra.Communicators;
using System;

namespace BB.Features.Communication
{
    public class PlainServerCommunicator : IServerCommunicator
    {
        public UniformResponse<T> ProcessResponse<T>(Func<Type, object> responseDataDelegate)
        {
            return new UniformResponse<T>((T)responseDataDelegate(typeof(T)));
        }
    }
}
