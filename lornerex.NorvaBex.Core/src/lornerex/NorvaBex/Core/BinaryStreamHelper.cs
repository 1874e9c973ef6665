/*
 * Reads and writes big-endian integers, single bytes, byte blocks and characters on a Stream, and
 * turns bytes into text: BCD digits, bit strings, concatenated formatted bytes, and strings
 * decoded through a selectable character table. Single-byte work goes through ReadSingleByte and
 * WriteSingleByte, and block reads go through ReadBlock. Every integer read builds the value from
 * the most significant byte down, the same order that Write(ushort) and WriteWord use. All members
 * are static and keep no state, so the stream's position is the only thing that carries over from
 * one call to the next.
 */
namespace lornerex.NorvaBex.Core
{
    internal class BinaryStreamHelper
    {
        /// <summary>
        /// Makes a single Read call and throws when it returns fewer than count bytes, so a caller
        /// gets exactly count bytes or an exception.
        /// </summary>
        private static byte[] ReadBlock(System.IO.Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            if (stream.Read(buffer, 0, count) != count)
            {
                throw new System.Exception(d.hb.돎돁());
            }

            return buffer;
        }

        private static byte ReadSingleByte(System.IO.Stream stream)
        {
            int value = stream.ReadByte();
            // ReadByte returns -1 only when no byte is available. The two messages separate a
            // position at or past Length from any other -1, and Position and Length are read only
            // in this case.
            if (value == -1)
            {
                if (stream.Position >= stream.Length)
                {
                    throw new System.Exception(d.hb.돎뎶());
                }

                throw new System.Exception(d.hb.돎뎈());
            }

            return (byte)value;
        }

        private static void WriteSingleByte(System.IO.Stream stream, int value)
        {
            // The cast keeps the low 8 bits in the default unchecked context, so 300 is written as
            // 44.
            stream.WriteByte((byte)value);
        }

        /// <summary>
        /// Splits the byte into its two 4-bit halves and prints each in decimal. 0x25 (37) gives
        /// "2" and "5", so "25". A half above 9 prints two digits, so 0x1A gives "110".
        /// </summary>
        public static string ToBcdString(byte value)
        {
            int high = value / 16;
            int low = value % 16;
            return high.ToString() + low.ToString();
        }

        public static bool AreEqual(byte[] first, byte[] second)
        {
            // Arrays of different length are unequal at once. Arrays of equal length are compared
            // element by element, stopping at the first difference, and two empty arrays count as
            // equal.
            if (first.Length != second.Length)
            {
                return false;
            }

            for (int index = 0; index < first.Length; index++)
            {
                if (first[index] != second[index])
                {
                    return false;
                }
            }

            return true;
        }

        public static void Copy(System.IO.Stream target, System.IO.Stream source, int count)
        {
            // Moves one byte at a time. If the source ends before count bytes, ReadSingleByte
            // throws and the bytes already copied stay in the target. A count of zero or less
            // copies nothing.
            for (int index = 0; index < count; index++)
            {
                BinaryStreamHelper.WriteSingleByte(target, BinaryStreamHelper.ReadSingleByte(source));
            }
        }

        public static void Read(System.IO.Stream stream, out byte[] value, int count)
        {
            value = BinaryStreamHelper.ReadBlock(stream, count);
        }

        public static void Read(System.IO.Stream stream, out byte value)
        {
            value = BinaryStreamHelper.ReadSingleByte(stream);
        }

        public static void Read(System.IO.Stream stream, out int value)
        {
            byte[] buffer = BinaryStreamHelper.ReadBlock(stream, 4);
            // Big-endian signed value. The (sbyte) cast sign-extends the top byte, so FF FF FF FE
            // gives -16777216 + 16711680 + 65280 + 254 = -2.
            value = (sbyte)buffer[0] * 16777216 + buffer[1] * 65536 + buffer[2] * 256 + buffer[3];
        }

        public static void ReadInt24(System.IO.Stream stream, out int value)
        {
            byte[] buffer = BinaryStreamHelper.ReadBlock(stream, 3);
            // Three big-endian bytes with the first one signed, giving a range of -8388608 to
            // 8388607. For example, 80 00 00 yields -128 * 65536 = -8388608.
            value = (sbyte)buffer[0] * 65536 + buffer[1] * 256 + buffer[2];
        }

        public static void Read(System.IO.Stream stream, out uint value)
        {
            byte[] buffer = BinaryStreamHelper.ReadBlock(stream, 4);
            // The sum is computed as an int. When the first byte is 128 or more it wraps negative
            // in an unchecked context, and the cast to uint restores the bit pattern, so FF 00 00
            // 00 gives 4278190080.
            value = (uint)(buffer[0] * 16777216 + buffer[1] * 65536 + buffer[2] * 256 + buffer[3]);
        }

        public static void Read(System.IO.Stream stream, out ushort value)
        {
            byte[] buffer = BinaryStreamHelper.ReadBlock(stream, 2);
            // Big-endian: 05 01 gives 5 * 256 + 1 = 1281.
            value = (ushort)(buffer[0] * 256 + buffer[1]);
        }

        public static void Write(System.IO.Stream stream, ushort value)
        {
            // Writes the high byte first, matching Read(out ushort), so 1281 is written as 05 then
            // 01.
            BinaryStreamHelper.WriteSingleByte(stream, (byte)(value / 256));
            BinaryStreamHelper.WriteSingleByte(stream, (byte)(value % 256));
        }

        public static void Read(System.IO.Stream stream, out char value)
        {
            // The byte is used as a character code from 0 to 255, so each byte maps to the char
            // with that same code.
            int code = BinaryStreamHelper.ReadSingleByte(stream);
            value = System.Convert.ToChar(code);
        }

        public static void Write(System.IO.Stream stream, byte value)
        {
            BinaryStreamHelper.WriteSingleByte(stream, value);
        }

        public static void Write(System.IO.Stream stream, byte[] value, int count = -1)
        {
            // A count of -1 means the whole array; any other count writes only the first count
            // bytes.
            if (count == -1)
            {
                count = value.Length;
            }

            stream.Write(value, 0, count);
        }

        public static byte ReadByteValue(System.IO.Stream stream)
        {
            return BinaryStreamHelper.ReadSingleByte(stream);
        }

        public static void WriteByteValue(System.IO.Stream stream, byte value)
        {
            BinaryStreamHelper.WriteSingleByte(stream, value);
        }

        /// <summary>
        /// Reads the two bytes separately through ReadSingleByte. A stream that ends after one byte
        /// therefore raises the single-byte end-of-stream exception, not the short-block exception
        /// from ReadBlock.
        /// </summary>
        public static ushort ReadWord(System.IO.Stream stream)
        {
            byte high = BinaryStreamHelper.ReadSingleByte(stream);
            byte low = BinaryStreamHelper.ReadSingleByte(stream);
            return (ushort)(high * 256 + low);
        }

        public static void WriteWord(System.IO.Stream stream, ushort value)
        {
            // Masking and dividing give the same bytes as Write(ushort): 49408 is written as C1
            // then 00.
            ushort high = (ushort)((value & 0xFF00) / 256);
            ushort low = (ushort)(value & 0xFF);
            BinaryStreamHelper.WriteSingleByte(stream, (byte)high);
            BinaryStreamHelper.WriteSingleByte(stream, (byte)low);
        }

        public static bool IsValidIdentifier(string text)
        {
            // Only text of exactly 14 characters can pass. Each character must then be found by
            // IndexOf in d.hb.돎뎞().
            if (text.Length != 14)
            {
                return false;
            }

            bool valid;
            valid = true;
            // The loop does not stop at the first miss, but a single miss is enough to return
            // false.
            for (int index = 0; index < text.Length; index++)
            {
                if (d.hb.돎뎞().IndexOf(text[index]) == -1)
                {
                    valid = false;
                }
            }

            return valid;
        }

        public static string ToBinaryString(ushort value)
        {
            string result = d.hb.돏();
            // Takes the lowest bit sixteen times and prepends its piece each time. The most
            // significant bit therefore ends up leftmost, and the starting string stays at the
            // right end.
            for (int bit = 1; bit <= 16; bit++)
            {
                if ((value & 1) > 0)
                {
                    result = d.hb.돎뎯() + result;
                }
                else
                {
                    result = d.hb.뎝() + result;
                }

                value >>= 1;
            }

            return result;
        }

        public static string DecodeText(byte[] data, int codePage = -1)
        {
            // The code page number selects one of ten converters on lornerex.App.bbString. 1, 2,
            // 3, 5, 7, 9, 13 and 15 pick the 8859 converter with that number, and 80 and 85 pick
            // the two KOI8 ones. Any other value, including the default -1, falls through to the
            // ASCII converter. Every result has leading and trailing white space removed by Trim.
            if (codePage == 1)
            {
                return lornerex.App.bbString.Encode_from_8859_1(data).Trim();
            }
            else if (codePage == 2)
            {
                return lornerex.App.bbString.Encode_from_8859_2(data).Trim();
            }
            else if (codePage == 3)
            {
                return lornerex.App.bbString.Encode_from_8859_3(data).Trim();
            }
            else if (codePage == 5)
            {
                return lornerex.App.bbString.Encode_from_8859_5(data).Trim();
            }
            else if (codePage == 7)
            {
                return lornerex.App.bbString.Encode_from_8859_7(data).Trim();
            }
            else if (codePage == 9)
            {
                return lornerex.App.bbString.Encode_from_8859_9(data).Trim();
            }
            else if (codePage == 13)
            {
                return lornerex.App.bbString.Encode_from_8859_13(data).Trim();
            }
            else if (codePage == 15)
            {
                return lornerex.App.bbString.Encode_from_8859_15(data).Trim();
            }
            else if (codePage == 80)
            {
                return lornerex.App.bbString.Encode_from_KOI8_R(data).Trim();
            }
            else if (codePage == 85)
            {
                return lornerex.App.bbString.Encode_from_KOI8_U(data).Trim();
            }

            return lornerex.App.bbString.Encode_from_ASCII(data).Trim();
        }

        public static string FormatBytes(byte[] data)
        {
            string result = d.hb.돏();
            // Appends each byte's formatted text in array order, so an empty array returns the
            // starting string unchanged.
            foreach (byte item in data)
            {
                result += item.ToString(d.hb.돎뎊());
            }

            return result;
        }
    }
}
