using System.Numerics;

namespace lornerex.NorvaBex.Tools
{
    /// <summary>
    /// An unsigned big integer of big-endian bytes, for the RSA steps of the first generation
    /// certificate and signature checks.
    /// </summary>
    internal class bbBigInteger
    {
        private readonly BigInteger value;

        public bbBigInteger(byte[] data)
        {
            value = new BigInteger(data, isUnsigned: true, isBigEndian: true);
        }

        private bbBigInteger(BigInteger value)
        {
            this.value = value;
        }

        /// <summary>this ^ exponent mod modulus.</summary>
        public bbBigInteger modPow(bbBigInteger exponent, bbBigInteger modulus)
        {
            return new bbBigInteger(BigInteger.ModPow(value, exponent.value, modulus.value));
        }

        /// <summary>The value as big-endian bytes without leading zeros.</summary>
        public byte[] getBytes()
        {
            return value.ToByteArray(isUnsigned: true, isBigEndian: true);
        }
    }
}
