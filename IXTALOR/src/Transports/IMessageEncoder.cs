/*
 * Turns a byte array into another one, returning a flag alongside the output.
 */
namespace IXTALOR.Transports {
    public interface IMessageEncoder {
        bool Encode(byte[] bytes, out byte[] result);
    }
}
