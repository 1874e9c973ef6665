/*
 * Response handler for Zuul calls that asks the delegate for an object of type T and wraps it
 * directly, through the stateless shared Default instance.
 */
using System;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.Network;

namespace BB.Features.Zuul
{
    public class ZuulServerCommunicator : IServerCommunicator
    {
        public static readonly IServerCommunicator Default = new ZuulServerCommunicator();

        public string Name => "ZuulServerCommunicator";

        public UniformResponse<T> ProcessResponse<T>(Func<Type, object> responseDataDelegate)
        {
            // A delegate result that is not a T throws InvalidCastException here.
            return new UniformResponse<T>((T) responseDataDelegate(typeof(T)));
        }
    }
}
