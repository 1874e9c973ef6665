/*
 * Defines the byte-order options and a byte-sized set of type tags.
 */
namespace lornerex.App.IO
{
    public enum bbBitIOEndianness
    {
        LittleEndian = 0,
        BigEndian = 1
    }

    public enum bbKeyType : byte
    {
        CD_NULL,
        CD_BEGIN,
        CD_END,

        /// <summary>
        /// Tags are grouped with explicit starting numbers, so a member inserted inside a group
        /// renumbers every later member of that group.
        /// </summary>
        CD_STRING_8 = 20,
        CD_STRING_16,
        CD_STRING_32,

        CD_BYTE = 30,
        CD_INT16,
        CD_UINT16,
        CD_INT32,
        CD_UINT32,
        CD_INT64,
        CD_UINT64,

        CD_SINGLE = 50,
        CD_DOUBLE,

        CD_BOOL = 60,
        CD_ENUM,
        CD_DATETIME,
        CD_BYTES,
        CD_EOF = 255,
    }
}
