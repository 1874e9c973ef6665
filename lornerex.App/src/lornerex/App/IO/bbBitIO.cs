/*
 * Reads and writes fixed-size numbers, booleans, dates, GUIDs, strings and length-prefixed byte
 * blocks on a wrapped Stream. Multi-byte numbers go through a converter that is given the byte
 * order chosen at construction. Typed reads such as ReadInt32 or ReadGuid go through ReadBytes or
 * ReadByte, which throw if the stream ends early. Typed writes go through WriteBytes or WriteByte,
 * so overriding those virtual members changes all of them. Nullable strings and blobs start with a
 * variable-length integer header written by WriteCompressedInt and read by ReadComperessedInt, in
 * which -1 marks null. ReadLine and WriteLine handle text lines that end with an escape sequence,
 * and the disposable subclass also closes the stream.
 */
namespace lornerex.App.IO {

    using System.IO;
    using System.Text;

    /// <summary>
    /// Holds no buffer of its own: position, length and end-of-stream come straight from the
    /// wrapped stream, and this base class never disposes it.
    /// </summary>
    public class bbBitIO {
        /// <summary>
        /// Byte cap for ReadLine, counting the escape sequence, and also the only maxlength value
        /// ReadLine accepts.
        /// </summary>
        public const int MAX_LINE_LENGHT = 65535;
        /// <summary>
        /// Milliseconds given to the stream by ReadLine and WriteLine, but only when the stream
        /// reports CanTimeout.
        /// </summary>
        public const int READ_TIMEOUT = 15000;
        public const int WRITE_TIMEOUT = 15000;
        public const string ESCAPE_CRLF = "\r\n";
        public const string ESCAPE_CTRLZ = "\u001A";
        public const int CR = 13;
        public const int LF = 10;
        /// <summary>
        /// Above this count, reads from a stream that cannot seek collect data in chunks of this
        /// size instead of allocating the whole array first.
        /// </summary>
        private const int READ_CHUNK_SIZE = 81920;
        public Stream Stream { get; }
        public long Position { get => Stream.Position; set => Stream.Position = value; }
        public long Length => Stream.Length;
        /// <summary>
        /// Relies on Length and Position, so the stream must support seeking.
        /// </summary>
        public bool Eof => Stream.Position >= Stream.Length;
        /// <summary>
        /// Starts little-endian, and the constructor then overwrites the order with its argument.
        /// </summary>
        public bbBitIOConverter BitConverter { get; } = new bbBitIOConverter(bbBitIOEndianness.LittleEndian);


        public bbBitIO(Stream stream, bbBitIOEndianness endianness = bbBitIOEndianness.LittleEndian) {
            this.Stream = stream;
            this.BitConverter.Endianness = endianness;
        }

        /// <summary>
        /// The base Stream throws InvalidOperationException on get or set when the stream cannot
        /// time out.
        /// </summary>
        public int ReadTimeoutMs {
            get => this.Stream.ReadTimeout;
            set => this.Stream.ReadTimeout = value;
        }
        public int WriteTimeout {
            get => this.Stream.WriteTimeout;
            set => this.Stream.WriteTimeout = value;
        }
        public virtual int ReadByte() {
            return this.Stream.ReadByte();
        }//readbyte
        public virtual void WriteByte(byte value) {
            this.Stream.WriteByte(value);
        }//WriteByte
        /// <summary>
        /// Returns exactly count bytes or throws. A seekable stream is checked up front, and a
        /// large count on a non-seekable stream is handed to ReadBytesChunked.
        /// </summary>
        public virtual byte[] ReadBytes(int count) {
            // Example: Length 10, Position 6 and count 8 give available 4, so it throws before
            // consuming anything.
            if (count > 0 && this.Stream.CanSeek) {
                long available = this.Stream.Length - this.Stream.Position;
                if (count > available)
                    throw new System.Exception("bbBitIO.ReadBytes : wrong data length : " + available.ToString() + " expected : " + count.ToString());
            } else if (count > READ_CHUNK_SIZE) {
                // Only reached when the stream cannot seek (a count above 81920 is never zero or
                // negative), so a false huge count from a network peer is not allocated in one go.
                return this.ReadBytesChunked(count);
            }
            byte[] bytes = new byte[count];
            int readed;
            int index = 0;
            // Stream.Read may return fewer bytes than asked for, so the loop continues until the
            // buffer is full or a read returns 0 at end of stream.
            do {
                readed = this.Stream.Read(bytes, index, count - index);
                index += readed;
            } while (readed != 0 && index < count);
            // A short final total means the stream ended before count bytes arrived.
            if (index != count)
                throw new System.Exception("bbBitIO.ReadBytes : wrong data length : " + readed.ToString() + " expected : " + count.ToString());
            return bytes;
        }
        /// <summary>
        /// The MemoryStream grows only with bytes actually received, so a declared count that is
        /// larger than the real data fails after allocating just what arrived.
        /// </summary>
        private byte[] ReadBytesChunked(int count) {
            using (MemoryStream buffer = new MemoryStream()) {
                byte[] chunk = new byte[READ_CHUNK_SIZE];
                int remaining = count;
                int readed;
                do {
                    // Math.Min stops the last read from taking bytes beyond count, leaving them in
                    // the stream for the next reader.
                    readed = this.Stream.Read(chunk, 0, System.Math.Min(chunk.Length, remaining));
                    buffer.Write(chunk, 0, readed);
                    remaining -= readed;
                } while (readed != 0 && remaining > 0);
                if (remaining != 0)
                    throw new System.Exception("bbBitIO.ReadBytes : wrong data length : " + readed.ToString() + " expected : " + count.ToString());
                return buffer.ToArray();
            }
        }
        /// <summary>
        /// Asks ReadBytes for Length bytes from the current position. On a seekable stream the
        /// availability check therefore throws unless Position is 0.
        /// </summary>
        public virtual byte[] ReadAllBytes() {
            // A byte array is indexed by int, so anything longer than int.MaxValue cannot be
            // returned.
            if (Stream.Length > int.MaxValue) throw new System.Exception("Too large stream !");
            return ReadBytes(checked((int)Stream.Length));
        }
        public virtual void WriteBytes(byte[] data) {
            this.Stream.Write(data, 0, data.Length);
        }
        /// <summary>
        /// Writes only the first length bytes of data; the rest of the array is ignored.
        /// </summary>
        public virtual void WriteBytes(byte[] data, int length) {
            this.Stream.Write(data, 0, length);
        }


        /// <summary>
        /// Each fixed-width reader takes exactly its width from ReadBytes (2, 4 or 8 bytes), which
        /// throws on a short stream, and lets BitConverter apply the configured byte order.
        /// </summary>
        public short ReadInt16() {
            byte[] bytes = this.ReadBytes(2);
            return this.BitConverter.ToInt16(bytes, 0);
        }
        public ushort ReadUInt16() {
            byte[] bytes = this.ReadBytes(2);
            return this.BitConverter.ToUInt16(bytes, 0);
        }
        public uint ReadUInt32() {
            byte[] bytes = this.ReadBytes(4);
            return this.BitConverter.ToUInt32(bytes, 0);
        }
        /// <summary>Reads single (4 bytes) value from stream</summary>
        public float ReadSingle() {
            byte[] bytes = this.ReadBytes(4);
            return this.BitConverter.ToSingle(bytes, 0);
        }
        /// <summary>Reads double (8 bytes) value from stream</summary>
        public double ReadDouble() {
            byte[] bytes = this.ReadBytes(8);
            return this.BitConverter.ToDouble(bytes, 0);
        }

        /// <summary>
        /// Each writer encodes through BitConverter with the configured byte order, so a value
        /// written here reads back with the matching Read method only under the same endianness.
        /// </summary>
        public void WriteInt16(short value) {
            this.WriteBytes(this.BitConverter.GetBytes(value));
        }

        public void WriteUInt16(ushort value) {
            this.WriteBytes(this.BitConverter.GetBytes(value));
        }

        public void WriteUInt32(uint value) {
            this.WriteBytes(this.BitConverter.GetBytes(value));
        }

        /// <summary>Writes value to output in 4 bytes</summary>
        public void WriteSingle(float value) {
            this.WriteBytes(this.BitConverter.GetBytes(value));
        }

        /// <summary>Writes value to output in 8 bytes</summary>
        public void WriteDouble(double value) {
            this.WriteBytes(this.BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Matches the single byte that ReadBool consumes.
        /// </summary>
        public static int BoolSize => 1;

        public void WriteBool(bool value) {
            WriteBytes(BitConverter.GetBytes(value));
        }
        public bool ReadBool() {
            byte[] bytes = ReadBytes(1);
            return BitConverter.ToBoolean(bytes, 0);
        }

        /// <summary>
        /// ReadByte returns -1 at end of stream, which is turned into an exception rather than a
        /// value.
        /// </summary>
        public byte ReadUInt8() {
            int value = this.ReadByte();
            if (value == -1)
                throw new System.Exception("bbBitIO : ReadUInt8 : Eof !");
            return checked((byte)value);
        }
        public void WriteUInt8(byte value) {
            WriteByte(value);
        }
        /// <summary>
        /// Reinterprets the byte as signed, so 0xFF gives -1 and 0x7F gives 127. The result is
        /// widened to short.
        /// </summary>
        public short ReadInt8() {
            return (sbyte)ReadUInt8();
        }
        public void WriteInt8(sbyte value) {
            WriteUInt8((byte)value);
        }
        public void WriteInt32(int value) {
            WriteBytes(BitConverter.GetBytes(value));
        }
        public int ReadInt32() {
            byte[] bytes = this.ReadBytes(4);
            return this.BitConverter.ToInt32(bytes, 0);
        }
        public void ReadInt32(out int value) {
            value = this.ReadInt32();
        }
        public long ReadInt64() {
            byte[] bytes = this.ReadBytes(8);
            return this.BitConverter.ToInt64(bytes, 0);
        }
        public void WriteInt64(long value) {
            this.WriteBytes(this.BitConverter.GetBytes(value));
        }
        public void ReadInt64(out long value) {
            value = this.ReadInt64();
        }
        public ulong ReadUInt64() {
            byte[] bytes = this.ReadBytes(8);
            return this.BitConverter.ToUInt64(bytes, 0);
        }
        public void WriteUInt64(ulong value) {
            this.WriteBytes(this.BitConverter.GetBytes(value));
        }
        public void ReadUInt64(out ulong value) {
            value = this.ReadUInt64();
        }
        /// <summary>
        /// Stores only Ticks as an Int64. DateTimeKind is not written, so ReadDateTime returns a
        /// value with Unspecified kind.
        /// </summary>
        public void WriteDateTime(System.DateTime value) {
            this.WriteInt64(value.Ticks);
        }

        public System.DateTime ReadDateTime() {
            return new System.DateTime(this.ReadInt64());
        }
        public void ReadDateTime(out System.DateTime value) {
            value = this.ReadDateTime();
        }

        /// <summary>
        /// Consumes 16 bytes laid out as Guid.ToByteArray produces them, mirroring WriteGuid.
        /// </summary>
        public System.Guid ReadGuid() {
            return new System.Guid(this.ReadBytes(16));
        }

        public void WriteGuid(System.Guid guid) {
            this.WriteBytes(guid.ToByteArray());
        }
        public void ReadGuid(out System.Guid guid) {
            guid = this.ReadGuid();
        }

        public void Write(System.Guid guid) {
            this.WriteGuid(guid);
        }

        /// <summary>
        /// CopyTo copies from s's current position to its end and leaves s open.
        /// </summary>
        public void WriteStream(System.IO.Stream s) {
            this.Write(s);
        }

        /// <summary>
        /// No length or terminator is written, so the reader must know the byte count from
        /// elsewhere.
        /// </summary>
        public void WriteString(Encoding encoding, string str) {
            byte[] bytes = encoding.GetBytes(str);
            this.WriteBytes(bytes);
        }

        public void WriteUTF8String(string str) {
            this.WriteString(Encoding.UTF8, str);
        }

        /// <summary>
        /// Header bytes plus payload. Example: a length of 300 needs a 2-byte header, so 302 in
        /// total.
        /// </summary>
        public static long GetWDataByteCount(int dataLength) {
            return GetCompressedIntByteCount(dataLength) + dataLength;
        }
        public static long GetWDataByteCount(byte[] data) {
            // Null is written as the compressed -1, which fits in one byte.
            if (data == null) return 1;
            return GetWDataByteCount(data.Length);
        }
        /// <summary>
        /// Null and empty differ on the wire: null writes the single byte 0x81 (-1), while an empty
        /// array writes 0x00 and no payload.
        /// </summary>
        public void WriteWData(byte[] data) {
            if (data == null) {
                WriteCompressedInt(-1);
            } else {
                WriteCompressedInt(data.Length);
                WriteBytes(data);
            }
        }
        /// <summary>
        /// A header of -1 gives null. Any other value is read back as the payload length.
        /// </summary>
        public byte[] ReadWData() {
            long length = this.ReadComperessedInt();
            if (length == -1) return null;
            return ReadBytes(checked((int)length));
        }
        /// <summary>
        /// Reads the same layout as WriteWData and WriteUwString but returns the raw bytes without
        /// decoding them.
        /// </summary>
        public void ReadUwString(out byte[] data) {
            data = this.ReadWData();
        }

        /// <summary>
        /// The argument is a byte count, not a character count, because the payload is UTF-8.
        /// </summary>
        public static int GetUwStringByteCount(int asciiCharactersCount) {
            return GetCompressedIntByteCount(asciiCharactersCount) + asciiCharactersCount;
        }
        public static int GetUwStringByteCount(string str) {
            if (str == null) return 1;
            // Counts UTF-8 bytes, so "é" gives 1 header byte + 2 payload bytes = 3.
            return GetUwStringByteCount(Encoding.UTF8.GetByteCount(str));
        }
        /// <summary>
        /// Same layout as WriteWData applied to the UTF-8 bytes of str, so either reader can decode
        /// it.
        /// </summary>
        public void WriteUwString(string str) {
            if (str == null) {
                WriteCompressedInt(-1L);
                return;
            }
            byte[] data = Encoding.UTF8.GetBytes(str);
            WriteCompressedInt(data.Length);
            WriteBytes(data);
        }
        public string ReadUwString() {
            long length = this.ReadComperessedInt();
            if (length == -1) return null;
            byte[] data = this.ReadBytes(checked((int)length));
            return Encoding.UTF8.GetString(data);
        }
        public void ReadUwString(out string str) {
            str = this.ReadUwString();
        }

        /// <summary>
        /// Maps the byte straight to a char code 0–255 with no encoding step.
        /// </summary>
        public char ReadAscii() {
            return (char)this.ReadUInt8();
        }

        public void ReadAscii(out char value) {
            value = this.ReadAscii();
        }

        /// <summary>
        /// The cast keeps only the low 8 bits of the char, so code points above 255 lose their high
        /// bits.
        /// </summary>
        public void WriteAscii(char c) {
            WriteByte((byte)c);
        }

        /// <summary>
        /// Consumes the byte even when it does not match, then throws with both characters in the
        /// message.
        /// </summary>
        public char ReadAscii_Assert(char c) {
            char readedValue = this.ReadAscii();
            if (readedValue != c)
                throw new System.Exception($"Read ascii character : unexpected value, '{c}' expected, '{readedValue}' readed.");
            return readedValue;
        }

        /// <summary>
        /// Writes exactly padLen bytes. Example: "AB" with padLen 4 becomes "AB\0\0", which is 4
        /// bytes. A longer string is cut to its first padLen UTF-8 bytes, possibly in the middle of
        /// a multi-byte character.
        /// </summary>
        public void WriteAsciiPadString(string str, int padLen, char padchar = '\0') {
            str = str.PadRight(padLen, padchar);
            // After padding, the string has at least padLen chars and each encodes to at least one
            // byte, so bytes never holds fewer than padLen bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            WriteBytes(bytes, padLen);
        }

        /// <summary>
        /// Always consumes padLen bytes but decodes only up to the first byte equal to padchar.
        /// Example: "AB\0\0" gives "AB".
        /// </summary>
        public string ReadAsciiPadString(int padLen, char padchar = '\0') {
            byte[] bytes = this.ReadBytes(padLen);
            int i = 0;
            while (i < bytes.Length) {
                if (bytes[i] == (byte)padchar) break;
                i += 1;
            }
            // Encoding.ASCII turns bytes above 127 into '?'.
            return Encoding.ASCII.GetString(bytes, 0, i);
        }

        public string ReadAsciiPadString_Assert(int padLen, string assertValue, char padchar = '\0') {
            string readedValue = ReadAsciiPadString(padLen, padchar);
            if (readedValue != assertValue)
                throw new System.Exception($"Read ascii string : unexpected value, '{assertValue}' expected, '{readedValue}' readed.");
            return readedValue;
        }


        /// <summary>
        /// Fills the whole target buffer with the same retry loop as ReadBytes, without allocating
        /// a new array.
        /// </summary>
        public virtual void Read(byte[] targetBuffer) {
            int count = targetBuffer.Length; int readed;
            int index = 0;
            do {
                readed = Stream.Read(targetBuffer, index, count - index);
                index += readed;
            } while (readed != 0 && index < count);
            if (index != count) {
                throw new System.Exception("bbBitIO.ReadBytes : wrong data length : " + readed.ToString() + " expected : " + count.ToString());
            }
        }
        public virtual void Write(byte[] data) {
            this.WriteBytes(data);
        }
        public virtual void Write(System.IO.Stream s) {
            s.CopyTo(this.Stream);
        }
        /// <summary>
        /// Unlike ReadUInt8, the -1 end-of-stream result is reported with its own message and then
        /// narrowed with an unchecked cast.
        /// </summary>
        public virtual void Read(out byte value) {
            int readedValue = this.ReadByte();
            if (readedValue == -1) throw new System.Exception("bbBitIO.Read : unable to read byte !");
            value = (byte)readedValue;
        }
        public virtual void Write(byte value) {
            WriteByte(value);
        }

        public virtual void Read(out ushort value) {
            value = this.ReadUInt16();
        }
        public virtual void Write(ushort value) {
            this.WriteUInt16(value);
        }

        public virtual void Read(out uint value) {
            value = this.ReadUInt32();
        }

        public virtual void Write(uint value) {
            this.WriteUInt32(value);
        }

        /// <summary>
        /// Mirrors WriteCompressedInt. The first byte carries 4 value bits and each extra byte adds
        /// 8, giving limits of 2^4, 2^12, 2^20 and so on up to 2^60. Example: 300 is below 4096, so
        /// 2 bytes.
        /// </summary>
        public static int GetCompressedIntByteCount(long value) {
            // The sign is stored in a header bit, so only the magnitude affects the size.
            if (value < 0) value = -value; // absolute value
            ulong uvalue = (ulong)value;
            if (uvalue < 16) return 1;
            if (uvalue < 4096) return 2;
            if (uvalue < 1048576) return 3;
            if (uvalue < 268435456) return 4;
            if (uvalue < 68719476736) return 5;
            if (uvalue < 17592186044416) return 6;
            if (uvalue < 4503599627370496) return 7;
            if (uvalue < 1152921504606846976) return 8;
            throw new System.Exception($"Too long string : {uvalue}, limit is {1152921504606846975L}.");
        }
        /// <summary>
        /// Example: 300 is 0x12C, so it is written as 0x11 (one extra byte, high bits 1) followed
        /// by 0x2C. -300 gives 0x91 0x2C, and -1 gives the single byte 0x81.
        /// </summary>
        public void WriteCompressedInt(long value) {

            // bit 7 contains 1 if value is negative, 0 otherwise
            // bits 6,5,4 give the number of bytes following the first one (0 to 7).
            // bits 3,2,1,0 hold the highest 4 bits of the value, the following bytes hold the rest, highest first.
            byte sign = 0;
            if (value < 0) {
                value = -value;
                sign = 0x80;
            }
            ulong uvalue = (ulong)value;
            // Magnitudes 0–15 fit entirely in the low nibble of the header byte, with the length
            // bits left at 0.
            if (uvalue < 16L) { WriteByte((byte)(uvalue | sign)); return; }
            if (uvalue < 4096L) {
                // In each branch, b0 takes the top 4 bits of the magnitude for the header nibble,
                // and b1 onward emit the remaining bytes, most significant first.
                var b0 = checked((byte)((uvalue & 0xF00) >> 8));
                var b1 = checked((byte)(uvalue & 0xFF));
                WriteByte((byte)(0b00010000 | b0 | sign));
                WriteByte(b1);
                return;
            }
            if (uvalue < 1048576L) {
                var b0 = checked((byte)((uvalue & 0xF0000) >> 16));
                var b1 = checked((byte)((uvalue & 0xFF00) >> 8));
                var b2 = checked((byte)(uvalue & 0xFF));
                WriteByte((byte)(0b00100000 | b0 | sign));
                WriteByte(b1);
                WriteByte(b2);
                return;
            }
            if (uvalue < 268435456L) {
                var b0 = checked((byte)((uvalue & 0xF000000) >> 24));
                var b1 = checked((byte)((uvalue & 0xFF0000) >> 16));
                var b2 = checked((byte)((uvalue & 0xFF00) >> 8));
                var b3 = checked((byte)(uvalue & 0xFF));
                WriteByte((byte)(0b00110000 | b0 | sign));
                WriteByte(b1);
                WriteByte(b2);
                WriteByte(b3);
                return;
            }
            if (uvalue < 68719476736) {
                var b0 = checked((byte)((uvalue & 0xF00000000L) >> 32));
                var b1 = checked((byte)((uvalue & 0xFF000000L) >> 24));
                var b2 = checked((byte)((uvalue & 0xFF0000L) >> 16));
                var b3 = checked((byte)((uvalue & 0xFF00L) >> 8));
                var b4 = checked((byte)(uvalue & 0xFFL));
                WriteByte((byte)(0b01000000 | b0 | sign));
                WriteByte(b1);
                WriteByte(b2);
                WriteByte(b3);
                WriteByte(b4);
                return;
            }
            if (uvalue < 17592186044416) {
                var b0 = checked((byte)((uvalue & 0xF0000000000L) >> 40));
                var b1 = checked((byte)((uvalue & 0xFF00000000L) >> 32));
                var b2 = checked((byte)((uvalue & 0xFF000000L) >> 24));
                var b3 = checked((byte)((uvalue & 0xFF0000L) >> 16));
                var b4 = checked((byte)((uvalue & 0xFF00L) >> 8));
                var b5 = checked((byte)(uvalue & 0xFFL));
                WriteByte((byte)(0b01010000 | b0 | sign));
                WriteByte(b1);
                WriteByte(b2);
                WriteByte(b3);
                WriteByte(b4);
                WriteByte(b5);
                return;
            }
            if (uvalue < 4503599627370496) {
                var b0 = checked((byte)((uvalue & 0xF000000000000L) >> 48));
                var b1 = checked((byte)((uvalue & 0xFF0000000000L) >> 40));
                var b2 = checked((byte)((uvalue & 0xFF00000000L) >> 32));
                var b3 = checked((byte)((uvalue & 0xFF000000L) >> 24));
                var b4 = checked((byte)((uvalue & 0xFF0000L) >> 16));
                var b5 = checked((byte)((uvalue & 0xFF00L) >> 8));
                var b6 = checked((byte)(uvalue & 0xFFL));
                WriteByte((byte)(0b01100000 | b0 | sign));
                WriteByte(b1);
                WriteByte(b2);
                WriteByte(b3);
                WriteByte(b4);
                WriteByte(b5);
                WriteByte(b6);
                return;
            }
            if (uvalue < 1152921504606846976) {
                var b0 = checked((byte)((uvalue & 0xF00000000000000L) >> 56));
                var b1 = checked((byte)((uvalue & 0xFF000000000000L) >> 48));
                var b2 = checked((byte)((uvalue & 0xFF0000000000L) >> 40));
                var b3 = checked((byte)((uvalue & 0xFF00000000L) >> 32));
                var b4 = checked((byte)((uvalue & 0xFF000000L) >> 24));
                var b5 = checked((byte)((uvalue & 0xFF0000L) >> 16));
                var b6 = checked((byte)((uvalue & 0xFF00L) >> 8));
                var b7 = checked((byte)(uvalue & 0xFFL));
                WriteByte((byte)(0b01110000 | b0 | sign));
                WriteByte(b1);
                WriteByte(b2);
                WriteByte(b3);
                WriteByte(b4);
                WriteByte(b5);
                WriteByte(b6);
                WriteByte(b7);
                return;
            }
            // Magnitudes of 2^60 and above cannot fit 7 extra bytes plus a nibble.
            throw new System.Exception($"Too long string : {uvalue}, limit is {1152921504606846975L}.");
        }
        /// <summary>
        /// Inverse of WriteCompressedInt. Example: 0x11 0x2C gives nibble 1 and length bits 0x10,
        /// then (1 &lt;&lt; 8) + 0x2C = 300.
        /// </summary>
        public long ReadComperessedInt() {
            byte bMask = ReadUInt8();
            byte data = (byte)(bMask & 0b00001111);
            byte mask = (byte)(bMask & 0b01110000);
            byte signmask = (byte)(bMask & 0b10000000);
            ulong value = (ulong)data;
            int signf = 1;
            if (signmask == 0x80) { signf = -1; }
            // Length bits 0 mean the nibble is the whole magnitude, so no further byte is read.
            if (mask == 0b00000000) { return (long)value * (long)signf; }
            data = ReadUInt8();
            // Each step shifts in the next byte, most significant first, and stops as soon as the
            // length bits match the number of bytes consumed so far.
            value = value << 8;
            value += (ulong)data;
            if (mask == 0b00010000) { return (long)value * (long)signf; }
            data = ReadUInt8();
            value = value << 8;
            value += (ulong)data;
            if (mask == 0b00100000) { return (long)value * (long)signf; }
            data = ReadUInt8();
            value = value << 8;
            value += (ulong)data;
            if (mask == 0b00110000) { return (long)value * (long)signf; }
            data = ReadUInt8();
            value = value << 8;
            value += (ulong)data;
            if (mask == 0b01000000) { return (long)value * (long)signf; }
            data = ReadUInt8();
            value = value << 8;
            value += (ulong)data;
            if (mask == 0b01010000) { return (long)value * (long)signf; }
            data = ReadUInt8();
            value = value << 8;
            value += (ulong)data;
            if (mask == 0b01100000) { return (long)value * (long)signf; }

            // Only length bits 0x70 reach here, which means all 7 extra bytes.
            data = ReadUInt8();
            value = value << 8;
            value += (ulong)data;
            return (long)value * (long)signf;
        }

        /// <summary>
        /// Reads byte by byte until the trailing bytes equal escapeSequence, then decodes
        /// everything before it with encoding. The escape sequence itself is dropped.
        /// </summary>
        public string ReadLine(System.Text.Encoding encoding, int readTimeout = READ_TIMEOUT, string escapeSequence = ESCAPE_CRLF, int maxlength = MAX_LINE_LENGHT) {
            // Any maxlength other than the default is rejected, so the cap is always
            // MAX_LINE_LENGHT.
            if (maxlength != MAX_LINE_LENGHT) throw new System.NotImplementedException();
            if (escapeSequence == null || escapeSequence.Length < 1)
                throw new System.Exception("bbWeb.ReadLine : Escape sequence null or empty !");

            using (MemoryStream buffer = new MemoryStream()) {
                int charcount = maxlength;

                // The full sequence is compared only when a byte equals its last character, which
                // keeps the per-byte check cheap.
                char esclastchar = escapeSequence[escapeSequence.Length - 1];
                int esclen = escapeSequence.Length;

                if (this.Stream.CanTimeout)
                    this.Stream.ReadTimeout = readTimeout;
                for (int readvalue = this.Stream.ReadByte(); readvalue != -1; readvalue = this.Stream.ReadByte()) {
                    // Raw bytes are compared to escape characters as char codes, so the match
                    // works only for escape characters below 256.
                    char c = (char)readvalue;
                    // Counts down from maxlength. The 65536th byte sees 0 and throws, so a line
                    // plus its escape may span at most 65535 bytes.
                    if (charcount-- <= 0) throw new System.Exception("bbWebHttp.ReadLine : too long http header line, max " + MAX_LINE_LENGHT.ToString() + " bytes.");

                    buffer.WriteByte((byte)c);

                    if (c == esclastchar) {
                        int currentbufferlength = checked((int)buffer.Length);
                        if (currentbufferlength >= esclen) {
                            // GetBuffer returns the internal array without copying; only its first
                            // buffer.Length bytes are valid.
                            byte[] lornerex = buffer.GetBuffer();
                            int lastcopyoffset = currentbufferlength - esclen;
                            bool foundeol = true;
                            for (int i = 0; i < esclen; i++) {
                                if (escapeSequence[i] != lornerex[lastcopyoffset + i]) foundeol = false;
                            }
                            if (foundeol)
                                return encoding.GetString(lornerex, 0, lastcopyoffset);
                        }
                    }
                }
                // End of stream without an escape returns the partial line, or an empty string if
                // nothing was read, the same result as an empty line.
                byte[] buf = buffer.GetBuffer();
                if (buffer.Length != 0)
                    return encoding.GetString(buf, 0, (int)buffer.Length);
                return "";
            }
        }
        /// <summary>
        /// Appends escapeSequence to text and writes the whole result in one Stream.Write call.
        /// </summary>
        public void WriteLine(System.Text.Encoding encoding, string text, int writeTimeout = WRITE_TIMEOUT, string escapeSequence = ESCAPE_CRLF) {
            // Any write timeout other than the default is rejected.
            if (writeTimeout != WRITE_TIMEOUT) throw new System.NotImplementedException();
            // A null text writes just the escape sequence, an empty line.
            if (text == null)
                text = escapeSequence;
            else
                text += escapeSequence;

            byte[] lornerex = encoding.GetBytes(text);
            if (this.Stream.CanTimeout)
                this.Stream.WriteTimeout = writeTimeout;
            this.Stream.Write(lornerex, 0, lornerex.Length);
        }
    }
    /// <summary>
    /// Takes ownership of the wrapped stream: disposing this object flushes, closes and disposes
    /// it.
    /// </summary>
    public class bbBitIO_Disposable: bbBitIO, System.IDisposable {

        private bool disposedValue;

        public bbBitIO_Disposable(Stream stream, bbBitIOEndianness endianness = bbBitIOEndianness.LittleEndian) : base(stream, endianness) {
        }

        /// <summary>
        /// Only the disposing path touches the stream. There is no finalizer, so the false path
        /// only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!disposedValue) {
                if (disposing) {
                    try {
                        // Flush comes first so buffered writes reach the underlying device before
                        // Close.
                        this.Stream.Flush();
                        this.Stream.Close();
                    } finally {
                        // Runs even if Flush or Close throws, so the stream is still released.
                        this.Stream.Dispose();
                    }
                }

                // Further Dispose calls do nothing once this flag is set.
                disposedValue = true;
            }
        }

        public void Dispose() {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);

        }
    }



}
