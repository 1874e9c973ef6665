/*
 * Writes strings, ints and bools as plain text and reads them back, throwing NotSupportedException
 * for any other type.
 */
using Core.Settings;
using System;
using System.IO;

namespace BB.Features.Settings
{
	public sealed class SimpleObjectSerializer : IObjectSerializer
	{
		public T Read<T>(Stream stream)
		{
			if (typeof(T) == typeof(string))
			{
				// Stored "abc" is five characters with its quotes, so Unquote takes Substring(1,
				// 3), which is abc. Text shorter than two characters throws
				// ArgumentOutOfRangeException.
				return (T)(object)Unquote(ReadStream(stream));
			}
			if (typeof(T) == typeof(int))
			{
				return (T)(object)int.Parse(ReadStream(stream));
			}
			if (typeof(T) == typeof(bool))
			{
				return (T)(object)bool.Parse(ReadStream(stream));
			}

			throw new NotSupportedException("Type " + typeof(T).Name +
			                                " is not supported. Only string, int and bool types are supported");
		}

		public void Write<T>(Stream stream, T value)
		{
			string data;
			if (typeof(T) == typeof(string))
			{
				data = Quote((string)(object)value);
			}
			else if (typeof(T) == typeof(int)
			         || typeof(T) == typeof(bool))
			{
				// bool.ToString writes "True" or "False", which bool.Parse accepts when read back.
				data = value.ToString();
			}
			else
			{
				// The type check comes before the writer is created, so an unsupported type writes
				// nothing to the stream.
				throw new NotSupportedException("Type " + typeof(T).Name +
				                                " is not supported. Only string, int and bool types are supported");
			}

			using (var streamWriter = new StreamWriter(stream))
			{
				streamWriter.Write(data);
			}
		}

		private static string ReadStream(Stream stream)
		{
			using (var streamReader = new StreamReader(stream))
			{
				return streamReader.ReadToEnd();
			}
		}

		private static string Quote(string value)
		{
			return "\"" + value + "\"";
		}

		private static string Unquote(string value)
		{
			return value.Substring(1, value.Length - 2);
		}
	}
}
