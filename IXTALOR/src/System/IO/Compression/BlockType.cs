/*
 * Lists block kinds 0 to 2, matching DEFLATE's two-bit block-type field.
 */
namespace System.IO.Compression
{
    internal enum BlockType
    {
        Uncompressed = 0,

        Static = 1,

        Dynamic = 2
    }
}
