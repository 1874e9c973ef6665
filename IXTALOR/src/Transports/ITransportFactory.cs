namespace IXTALOR.Transports
{
    /// <summary>
    /// A factory used to create server transport.
    /// </summary>
    public interface ITransportFactory
    {
        /// <summary>
        /// The preferred type is a request; check TransportType on the returned transport.
        /// </summary>
        ITransport CreateTransport(TransportType preferredTransportType, ISessionStorage sessionStorage);
    }
}
