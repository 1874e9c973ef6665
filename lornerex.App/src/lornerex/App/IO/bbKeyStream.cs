/*
 * Reads and writes a sequence of keyed records over bbBitIO. Each record is a two-byte key mark,
 * the key as a tagged string and a 'c' byte, followed by a type byte and that type's payload.
 * Blocks are a BEGIN record and an END record, and Level follows their nesting while reading.
 * Callers either check expected key names with Read, ReadBegin and ReadEnd, or walk records with
 * callbacks through ReadTo and ReadBlock. Byte arrays can be skipped, leaving their position and
 * length, and writer and reader must agree on endianness.
 */
using System;
using System.Text;

namespace lornerex.App.IO;

public class bbKeyStream
{
    //--------------------------------------------------------------------------

    public bbBitIO BitIO { get; set; }

    //--------------------------------------------------------------------------

    public bbKeyStream(System.IO.Stream stream, bbBitIOEndianness endianness = bbBitIOEndianness.LittleEndian)
    {
        // Little-endian unless a caller asks otherwise; ReadKey detects a mismatch from the key
        // mark.
        BitIO = new bbBitIO(stream, endianness);
    }

    //--------------------------------------------------------------------------

    public bool Eof => BitIO.Stream.Position >= BitIO.Stream.Length;

    //--------------------------------------------------------------------------

    public int Level { get; private set; }

    //--------------------------------------------------------------------------

    private bbKeyType ReadType()
    {
        // -1 from ReadByte is treated as end of stream, and a byte that is not a defined bbKeyType
        // is rejected, so damaged data fails at its type byte.
        int type = BitIO.ReadByte();
        if (type == -1)
            throw new Exception("bbBitIOKeys.ReadByte : Eof !");

        var t = (byte)(type);

        if (Enum.IsDefined(typeof(bbKeyType), t) == false)
            throw new Exception("bbBitIOKeys.ReadByte : Type value is not defined in enum bbBitIOKeysType ! (" + t + ")");

        return (bbKeyType)t;
    }

    //--------------------------------------------------------------------------

    private void WriteType(bbKeyType type)
    {
        BitIO.WriteByte((byte)type);
    }

    //--------------------------------------------------------------------------

    private void CheckLength(long length, string where)
    {
        // The length must fit in the bytes still left. For example, 12 requested with 10 remaining
        // throws before any buffer is read.
        if (length < 0 || length > BitIO.Stream.Length - BitIO.Stream.Position)
            throw new Exception(where + " : Invalid length : " + length);
    }

    //--------------------------------------------------------------------------

    private void CheckReadChar(char wanted)
    {
        int b = BitIO.ReadByte();
        if (b == -1)
            throw new Exception("bbBitIOKeys.CheckReadChar : Eof !");
        if ((ushort)b != (ushort)wanted)
            throw new Exception("bbBitIOKeys.CheckReadChar : unexpected value - " + (char)b + ", " + wanted + " expected !");
    }

    //--------------------------------------------------------------------------

    private void WriteString(string str)
    {
        // Null is a lone CD_NULL byte with no length.
        if (str == null)
        {
            BitIO.WriteByte((byte)bbKeyType.CD_NULL);
            return;
        }

        // The length tier depends on the UTF-8 byte count, not on the char count. For example, a
        // 300-byte string gets CD_STRING_16, a two-byte length, then its bytes.
        byte[] bytes = Encoding.UTF8.GetBytes(str);
        if (bytes.Length <= 0xff)
        {
            BitIO.WriteByte((byte)bbKeyType.CD_STRING_8);
            BitIO.WriteByte((byte)(bytes.Length));
            BitIO.WriteBytes(bytes);
        }
        else if (bytes.Length <= 0xffff)
        {
            BitIO.WriteByte((byte)bbKeyType.CD_STRING_16);
            BitIO.WriteUInt16((ushort)(bytes.Length));
            BitIO.WriteBytes(bytes);
        }
        else
        {
            BitIO.WriteByte((byte)bbKeyType.CD_STRING_32);
            BitIO.WriteUInt32((uint)(bytes.Length));
            BitIO.WriteBytes(bytes);
        }
    }

    //--------------------------------------------------------------------------

    private string? ReadString(bbKeyType type)
    {
        long length = -1;

        // CD_NULL yields null; ReadKey relies on this to reject null keys.
        if ((byte)type == (byte)bbKeyType.CD_NULL)
            return null;

        if (type == bbKeyType.CD_STRING_8)
            length = BitIO.ReadByte();

        if (type == bbKeyType.CD_STRING_16)
            length = BitIO.ReadUInt16();

        if (type == bbKeyType.CD_STRING_32)
            length = BitIO.ReadUInt32();

        // length stays -1 only when the tag is none of the three string types.
        if (length == -1)
            throw new Exception("bbBitIOKeys.ReadString : Unknown string type : " + type);

        CheckLength(length, "bbBitIOKeys.ReadString");

        byte[] bytes = BitIO.ReadBytes((int)(length));
        return Encoding.UTF8.GetString(bytes);
    }

    //--------------------------------------------------------------------------

    private string? ReadString()
    {
        var type = ReadType();
        return ReadString(type);
    }

    //--------------------------------------------------------------------------

    private void WriteKey(string key)
    {
        // 'a' in the high byte and 'b' in the low byte are written as one UInt16, so their byte
        // order follows the chosen endianness. A reader with the other endianness sees the swapped
        // mark, and ReadKey reports that case on its own.
        var b0 = (ushort)(((byte)'a' << 8) + (byte)'b');
        BitIO.WriteUInt16(b0);
        WriteString(key);
        BitIO.WriteByte((byte)'c');
    }

    //--------------------------------------------------------------------------

    private string ReadKey()
    {
        var b0 = BitIO.ReadUInt16();
        if (b0 == (ushort)(((byte)'b' << 8) + (byte)'a'))
            throw new Exception("bbKeyStream.ReadKey : Unexpected key mark. Wrong endianness ?");

        if (b0 != (ushort)(((byte)'a' << 8) + (byte)'b'))
            throw new Exception("bbKeyStream.ReadKey : Unexpected key mark.");

        string? key = ReadString();
        if (key == null)
            throw new Exception("bbKeyStream.ReadKey : Null key is not enabled !");

        // The trailing 'c' confirms that the key string ended exactly where its length said.
        CheckReadChar('c');

        return key;
    }

    //--------------------------------------------------------------------------

    private void WriteValue(object? value)
    {
        // The exact runtime type picks the tag. Strings reuse WriteString and so get a size-based
        // string tag. A type not listed, such as char, throws.
        if (value == null)
        {
            WriteType(bbKeyType.CD_NULL);
            return;
        }

        if (value is string str)
        {
            WriteString(str);
            return;
        }

        if (value is byte b8)
        {
            WriteType(bbKeyType.CD_BYTE);
            BitIO.WriteByte(b8);
            return;
        }

        if (value is short i16)
        {
            WriteType(bbKeyType.CD_INT16);
            BitIO.WriteInt16(i16);
            return;
        }

        if (value is ushort u16)
        {
            WriteType(bbKeyType.CD_UINT16);
            BitIO.WriteUInt16(u16);
            return;
        }

        if (value is int i32)
        {
            WriteType(bbKeyType.CD_INT32);
            BitIO.WriteInt32(i32);
            return;
        }

        if (value is uint u32)
        {
            WriteType(bbKeyType.CD_UINT32);
            BitIO.WriteUInt32(u32);
            return;
        }

        if (value is long i64)
        {
            WriteType(bbKeyType.CD_INT64);
            BitIO.WriteInt64(i64);
            return;
        }

        if (value is ulong u64)
        {
            WriteType(bbKeyType.CD_UINT64);
            BitIO.WriteUInt64(u64);
            return;
        }

        if (value is float f32)
        {
            WriteType(bbKeyType.CD_SINGLE);
            BitIO.WriteSingle(f32);
            return;
        }

        if (value is double f64)
        {
            WriteType(bbKeyType.CD_DOUBLE);
            BitIO.WriteDouble(f64);
            return;
        }

        if (value is bool bo)
        {
            WriteType(bbKeyType.CD_BOOL);
            BitIO.WriteBool(bo);
            return;
        }

        //NOTE : do not use !!!
        if (value is Enum)
        {
            var ev = Convert.ToInt32(value);
            WriteType(bbKeyType.CD_ENUM);
            BitIO.WriteInt32(ev);
            return;
        }

        if (value is DateTime dt)
        {
            WriteType(bbKeyType.CD_DATETIME);
            // Only Ticks are stored, so DateTime.Kind is not kept.
            BitIO.WriteInt64(dt.Ticks);
            return;
        }

        if (value is byte[] bytes)
        {
            WriteType(bbKeyType.CD_BYTES);
            // Byte arrays always use an Int32 length, with no size tiers as strings have.
            BitIO.WriteInt32(bytes.Length);
            BitIO.WriteBytes(bytes);
            return;
        }

        throw new Exception("bbBitIOKeys.WriteValue : Unsupported data type - " + value.GetType());
    }

    //--------------------------------------------------------------------------

    private bbKeyValue ReadValue(bool readBlobs = true)
    {
        // At end of stream a CD_EOF value is returned instead of throwing. Position and length are
        // -1 except for CD_NULL and CD_BYTES.
        if (Eof)
            return new bbKeyValue(bbKeyType.CD_EOF, null, -1, -1);
        var type = ReadType();

        // The position returned is the one right after the type byte, with length 0.
        if ((byte)type == (byte)bbKeyType.CD_NULL)
            return new bbKeyValue(bbKeyType.CD_NULL, null, BitIO.Stream.Position, 0); //use this position !

        if (type == bbKeyType.CD_BEGIN)
        {
            // Level counts blocks whose BEGIN has been read and whose END has not, whichever
            // method reads them.
            Level++;
            return new bbKeyValue(bbKeyType.CD_BEGIN, null, -1, -1);
        }

        if (type == bbKeyType.CD_END)
        {
            Level--;
            return new bbKeyValue(bbKeyType.CD_END, null, -1, -1);
        }

        if (type == bbKeyType.CD_STRING_8)
            return new bbKeyValue(bbKeyType.CD_STRING_8, ReadString(type), -1, -1);

        if (type == bbKeyType.CD_STRING_16)
            return new bbKeyValue(bbKeyType.CD_STRING_16, ReadString(type), -1, -1);

        if (type == bbKeyType.CD_STRING_32)
            return new bbKeyValue(bbKeyType.CD_STRING_32, ReadString(type), -1, -1);

        if (type == bbKeyType.CD_BYTE)
            return new bbKeyValue(bbKeyType.CD_BYTE, (byte)BitIO.ReadByte(), -1, -1);

        if (type == bbKeyType.CD_INT16)
            return new bbKeyValue(bbKeyType.CD_INT16, BitIO.ReadInt16(), -1, -1);

        if (type == bbKeyType.CD_UINT16)
            return new bbKeyValue(bbKeyType.CD_UINT16, BitIO.ReadUInt16(), -1, -1);

        if (type == bbKeyType.CD_INT32)
            return new bbKeyValue(bbKeyType.CD_INT32, BitIO.ReadInt32(), -1, -1);

        if (type == bbKeyType.CD_UINT32)
            return new bbKeyValue(bbKeyType.CD_UINT32, BitIO.ReadUInt32(), -1, -1);

        if (type == bbKeyType.CD_INT64)
            return new bbKeyValue(bbKeyType.CD_INT64, BitIO.ReadInt64(), -1, -1);

        if (type == bbKeyType.CD_UINT64)
            return new bbKeyValue(bbKeyType.CD_UINT64, BitIO.ReadUInt64(), -1, -1);

        if (type == bbKeyType.CD_SINGLE)
            return new bbKeyValue(bbKeyType.CD_SINGLE, BitIO.ReadSingle(), -1, -1);

        if (type == bbKeyType.CD_DOUBLE)
            return new bbKeyValue(bbKeyType.CD_DOUBLE, BitIO.ReadDouble(), -1, -1);

        if (type == bbKeyType.CD_BOOL)
            return new bbKeyValue(bbKeyType.CD_BOOL, BitIO.ReadBool(), -1, -1);

        //NOTE : do not return Enum but INT !!!
        if (type == bbKeyType.CD_ENUM)
            return new bbKeyValue(bbKeyType.CD_ENUM, BitIO.ReadInt32(), -1, -1);

        if (type == bbKeyType.CD_DATETIME)
        {
            long ticks = BitIO.ReadInt64();
            // Rebuilt from ticks alone, so the result has Kind Unspecified.
            DateTime dt = new DateTime(ticks);
            return new bbKeyValue(bbKeyType.CD_DATETIME, dt, -1, -1);
        }

        if (type == bbKeyType.CD_BYTES)
        {
            int len = BitIO.ReadInt32();
            CheckLength(len, "bbBitIOKeys.ReadValue");
            // pos is the start of the blob data, taken before reading or skipping. With readBlobs
            // false the value is null, and pos with len lets a caller seek back and read the bytes
            // later.
            long pos = BitIO.Stream.Position;
            byte[]? bytes = null;
            if (readBlobs == true)
                bytes = BitIO.ReadBytes(len);
            else
                BitIO.Stream.Position += len;
            return new bbKeyValue(bbKeyType.CD_BYTES, bytes, pos, len);
        }

        throw new Exception("bbBitIOKeys.ReadValue : Unsupported type : " + type);
    }

    //--------------------------------------------------------------------------

    public void Write(string key, object? value)
    {
        // Key first, then value, in the same order as Read consumes them.
        WriteKey(key);
        WriteValue(value);
    }

    //--------------------------------------------------------------------------

    public void WriteBegin(string key)
    {
        // ReadEnd and a ReadBlock given endKeyName compare the END key by name, so those readers
        // expect the same name as this BEGIN.
        WriteKey(key);
        WriteType(bbKeyType.CD_BEGIN);
    }

    //--------------------------------------------------------------------------

    public void WriteEnd(string key)
    {
        WriteKey(key);
        WriteType(bbKeyType.CD_END);
    }

    //--------------------------------------------------------------------------

    public bbKeyRecord Read(bool readBlobs = true)
    {
        string? key = ReadKey();
        var value = ReadValue(readBlobs);
        return new bbKeyRecord(key, value);
    }

    //--------------------------------------------------------------------------

    public bbKeyValue Read(string checkKeyName, bool readBlobs = true)
    {
        var r = Read(readBlobs);
        if (r.Key != checkKeyName)
            throw new Exception("bbBitIOKeys.Read : unexpected key name : " + checkKeyName);
        return r.Value;
    }

    //--------------------------------------------------------------------------

    public bbKeyValue ReadBegin(string checkKeyName)
    {
        // Level is already incremented inside ReadValue when the key and type checks run.
        var r = Read(false);
        if (r.Key != checkKeyName)
            throw new Exception("bbBitIOKeys.ReadBegin : unexpected key name : " + checkKeyName);
        if (r.Value.Type != bbKeyType.CD_BEGIN)
            throw new Exception("bbBitIOKeys.ReadBegin : not a begin type : " + checkKeyName);
        return r.Value;
    }

    //--------------------------------------------------------------------------

    public bbKeyValue ReadEnd(string checkKeyName)
    {
        var r = Read(false);
        if (r.Key != checkKeyName)
            throw new Exception("bbBitIOKeys.ReadEnd : unexpected key name : " + checkKeyName);
        if (r.Value.Type != bbKeyType.CD_END)
            throw new Exception("bbBitIOKeys.ReadEnd : not an end type : " + checkKeyName);
        return r.Value;
    }

    //--------------------------------------------------------------------------

    public bbKeyRecord ReadTo(string endKeyName, Action<bbKeyRecord> readKeyAction, bool readBlobs = true)
    {
        // Records before the one named endKeyName go to the action. That record itself is returned
        // without being passed on, and its type is not checked.
        var r = Read(readBlobs);
        while (r.Key != endKeyName)
        {
            readKeyAction(r);
            r = Read(readBlobs);
        }
        return r;
    }

    //--------------------------------------------------------------------------

    public bbKeyRecord ReadBlock(string? endKeyName, Action<bbKeyRecord> readKeyAction, bool readBlobs = true)
    {
        // Call after the block's BEGIN has been read, so curLevel is the level inside the block.
        // Example: after ReadBegin("a"), Level is 1. Plain records at level 1 go to the action. A
        // child BEGIN raises Level to 2 and also goes to the action, which may read that child
        // with a nested ReadBlock. If the action does not read the child, its inner records are
        // skipped and the child's END, back at level 1, is passed to the action. The END of "a"
        // drops Level to 0 and is returned.
        int curLevel = this.Level;

        while (true)
        {
            // Blob contents are read only at this block's own level; deeper blobs are skipped.
            bool readBlobsReal = (readBlobs == true && this.Level == curLevel);
            var r = Read(readBlobsReal);
            // Only the END that takes Level one below curLevel closes this block; a null
            // endKeyName accepts any name on it.
            if (r.Value.Type == bbKeyType.CD_END && this.Level + 1 == curLevel)
            {
                if (endKeyName != null && r.Key != endKeyName)
                    throw new Exception($"bbKeyStream.ReadBlock : Unexpected block end name : '{r.Key}', expected '{endKeyName}' !");

                return r;
            }
            else if (r.Value.Type == bbKeyType.CD_BEGIN && this.Level == curLevel + 1)
                readKeyAction(r);
            else if (this.Level == curLevel)
                readKeyAction(r);
        }
    }

    //--------------------------------------------------------------------------
}
