/*
 * Creates a protocol over a byte channel for a request, with session storage.
 */
namespace IXTALOR.Protocols {
    public interface IProtocolFactory<TMessage, in TRequest> {
        IProtocol<TMessage> Create(ChannelConnection<byte[], Job<byte[]>> channel, TRequest request,
            ISessionStorage sessionStorage);
    }
}
