/*
 * Reads and writes a whole stream as a single string for the error-report file storage; any other
 * type raises NotSupportedException.
 */
using System;
using System.IO;
using Core.Settings;

namespace BB.Features.ErrorHandling.ErrorReporter
{
	public class StringSerializer : IObjectSerializer
	{
		public T Read<T>(Stream stream)
		{
			if (typeof(T) != typeof(string))
			{
				throw new NotSupportedException($"Type {typeof(T).Name} not supported. Supports only string");
			}

			// Disposing the reader also closes the stream passed in.
			using var reader = new StreamReader(stream);
			return (T)(object)reader.ReadToEnd();
		}

		public void Write<T>(Stream stream, T value)
		{
			// A null value fails this test and throws. Disposing the writer flushes the text and
			// closes the stream.
			if (value is string message)
			{
				using var writer = new StreamWriter(stream);
				writer.Write(message);
			}
			else
			{
				throw new NotSupportedException($"Type {typeof(T).Name} not supported. Supports only string");
			}
		}
	}
}
