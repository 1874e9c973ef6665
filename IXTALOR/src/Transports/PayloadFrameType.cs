/*
 * Payload frame kinds, where 0 marks Close and 1 marks Binary.
 */
namespace IXTALOR.Transports
{
    internal enum PayloadFrameType
    {
        Close = 0,
        Binary = 1,
    }
}
