using System;

namespace lornerex.App.IO
{
	public class bbBitIOConverter
	{
		#region Constructor
		/// <summary>
		/// Little-endian is the default byte order when the caller gives none.
		/// </summary>
		public bbBitIOConverter(bbBitIOEndianness endianness = bbBitIOEndianness.LittleEndian)
		{
			Endianness = endianness;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Type of endianness used for data manipulation
		/// </summary>
		public bbBitIOEndianness Endianness { get; set; }


		/// <summary>
		/// Returns true if system uses same endianness for manipulation as is set in property Endianness
		/// </summary>
		public bool IsSystemEndian => Endianness == bbBitIOEndianness.LittleEndian ? BitConverter.IsLittleEndian : !BitConverter.IsLittleEndian;

		#endregion

		#region Private methods, properties. 

		/// <summary>
		/// Determinate, if given byte array fits target endianness and return fixed value
		/// </summary>
		private byte[] CheckOrder(byte[] value)
		{
			// Single bytes such as bool have no order to change.
			if (value.Length <= 1) return value;

			if (IsSystemEndian) return value;

			// Reverses in place and returns the same array; ToX methods pass it a copy from
			// SubBytes, so the caller's array is left as it was.
			Array.Reverse(value);

			return value;
		}

		/// <summary>
		/// Create sub array of exiting byte array
		/// </summary>
		static byte[] SubBytes(byte[] data, int startindex, int length)
		{
			// A copy even when the whole array is requested, so a later in-place reverse leaves
			// the caller's data alone.
			if (startindex == 0 && data.Length == length)
				return (byte[])data.Clone();

			byte[] ret = new byte[length];
			// Throws when startindex plus length runs past the end of data, so a short buffer
			// fails here before any conversion.
			Array.Copy(data, startindex, ret, 0, length);
			return ret;
		}


		#endregion

		#region Public methods

		/// <summary>
		/// Gets bytes of value with defined endianness
		/// </summary>
		public byte[] GetBytes(bool value) => CheckOrder(BitConverter.GetBytes(value));

		/// <summary>
		/// Gets bytes of value with defined endianness
		/// </summary>
		public byte[] GetBytes(char value) => CheckOrder(BitConverter.GetBytes(value));

		/// <summary>
		/// Gets bytes of value with defined endianness
		/// </summary>
		public byte[] GetBytes(short value) => CheckOrder(BitConverter.GetBytes(value));

		/// <summary>
		/// Gets bytes of value with defined endianness
		/// </summary>
		public byte[] GetBytes(int value) => CheckOrder(BitConverter.GetBytes(value));

		/// <summary>
		/// Gets bytes of value with defined endianness
		/// </summary>
		public byte[] GetBytes(long value) => CheckOrder(BitConverter.GetBytes(value));

		/// <summary>
		/// Gets bytes of value with defined endianness
		/// </summary>
		public byte[] GetBytes(ushort value) => CheckOrder(BitConverter.GetBytes(value));

		/// <summary>
		/// Gets bytes of value with defined endianness
		/// </summary>
		public byte[] GetBytes(uint value) => CheckOrder(BitConverter.GetBytes(value));

		/// <summary>
		/// Gets bytes of value with defined endianness
		/// </summary>
		public byte[] GetBytes(ulong value) => CheckOrder(BitConverter.GetBytes(value));

		/// <summary>
		/// Gets bytes of value with defined endianness
		/// </summary>
		public byte[] GetBytes(float value) => CheckOrder(BitConverter.GetBytes(value));

		/// <summary>
		/// Gets bytes of value with defined endianness
		/// </summary>
		public byte[] GetBytes(double value) => CheckOrder(BitConverter.GetBytes(value));



		/// <summary>
		/// Converts bytes of value with defined endianness into bool. 
		/// </summary>
		public bool ToBoolean(byte[] value, int startIndex = 0)
		{
			var v = SubBytes(value, startIndex, 1);
			// Any non-zero byte reads as true.
			return BitConverter.ToBoolean(CheckOrder(v), 0);
		}

		/// <summary>
		/// Converts bytes of value with defined endianness into char. 
		/// </summary>
		public char ToChar(byte[] value, int startIndex = 0)
		{
			var v = SubBytes(value, startIndex, 2);
			// A char is two UTF-16 bytes and is reordered like an ushort.
			return BitConverter.ToChar(CheckOrder(v), 0);
		}


		/// <summary>
		/// Converts bytes of value with defined endianness into double. 
		/// </summary>
		public double ToDouble(byte[] value, int startIndex = 0)
		{
			var v = SubBytes(value, startIndex, 8);
			// Reads exactly eight bytes from startIndex; extra bytes after them are ignored.
			return BitConverter.ToDouble(CheckOrder(v), 0);
		}

		/// <summary>
		/// Converts bytes of value with defined endianness into int16. 
		/// </summary>
		public short ToInt16(byte[] value, int startIndex = 0)
		{
			var v = SubBytes(value, startIndex, 2);
			return BitConverter.ToInt16(CheckOrder(v), 0);
		}

		/// <summary>
		/// Converts bytes of value with defined endianness into int32. 
		/// </summary>
		public int ToInt32(byte[] value, int startIndex = 0)
		{
			var v = SubBytes(value, startIndex, 4);
			return BitConverter.ToInt32(CheckOrder(v), 0);
		}

		/// <summary>
		/// Converts bytes of value with defined endianness into int64. 
		/// </summary>
		public long ToInt64(byte[] value, int startIndex = 0)
		{
			var v = SubBytes(value, startIndex, 8);
			return BitConverter.ToInt64(CheckOrder(v), 0);
		}

		/// <summary>
		/// Converts bytes of value with defined endianness into float. 
		/// </summary>
		public float ToSingle(byte[] value, int startIndex = 0)
		{
			var v = SubBytes(value, startIndex, 4);
			return BitConverter.ToSingle(CheckOrder(v), 0);
		}

		/// <summary>
		/// Converts bytes of value with defined endianness into ushort. 
		/// </summary>
		public ushort ToUInt16(byte[] value, int startIndex = 0)
		{
			var v = SubBytes(value, startIndex, 2);
			return BitConverter.ToUInt16(CheckOrder(v), 0);
		}

		/// <summary>
		/// Converts bytes of value with defined endianness into uint. 
		/// </summary>
		public uint ToUInt32(byte[] value, int startIndex = 0)
		{
			var v = SubBytes(value, startIndex, 4);
			return BitConverter.ToUInt32(CheckOrder(v), 0);
		}

		/// <summary>
		/// Converts bytes of value with defined endianness into ulong. 
		/// </summary>
		public ulong ToUInt64(byte[] value, int startIndex = 0)
		{
			var v = SubBytes(value, startIndex, 8);
			return BitConverter.ToUInt64(CheckOrder(v), 0);
		}
		#endregion
	}
}
