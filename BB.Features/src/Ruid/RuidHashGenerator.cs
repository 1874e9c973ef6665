/*
 * Turns numbers into Base64 text. Each value is converted to its bytes, put in big-endian order
 * whatever the machine's byte order, and then encoded. The two-value overload joins the four uint
 * bytes and the two short bytes, in that order, into one six-byte string.
 */
using System;

namespace BB.Features.Ruid
{
    internal class RuidHashGenerator : IRuidHashGenerator
    {
        public string Generate(short value) => ConvertToBase64(GetBytesBigEndian(BitConverter.GetBytes(value)));
        public string Generate(uint value) => ConvertToBase64(GetBytesBigEndian(BitConverter.GetBytes(value)));
        public string Generate(double value) => ConvertToBase64(GetBytesBigEndian(BitConverter.GetBytes(value)));

        public string Generate(uint valueUInt, short valueShort)
        {
            var uIntBytes = BitConverter.GetBytes(valueUInt);
            var shortBytes = BitConverter.GetBytes(valueShort);
            return ConvertToBase64(Combine(GetBytesBigEndian(uIntBytes), GetBytesBigEndian(shortBytes)));
        }

        private static byte[] GetBytesBigEndian(byte[] bytes)
        {
            // The reversal happens in place on little-endian machines, so the output is the same
            // on every platform. For example, the short 1 becomes bytes 00 01 and encodes as AAE=.
            if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
            return bytes;
        }

        private static byte[] Combine(byte[] first, byte[] second)
        {
            var bytes = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, bytes, 0, first.Length);
            Buffer.BlockCopy(second, 0, bytes, first.Length, second.Length);
            return bytes;
        }

        private static string ConvertToBase64(byte[] bytes) => Convert.ToBase64String(bytes);
    }
}
