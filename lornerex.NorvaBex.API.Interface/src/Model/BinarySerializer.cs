/*
 * BinarySerializer writes and reads single bytes, 32-bit integers and text on a stream, reversing
 * byte order whenever the machine's order differs from the one chosen. CollectionSerializer builds
 * on it to write a list or dictionary as an ASCII tag, an Int32 count and the items produced by
 * caller-supplied delegates. On reading, it checks the tag before trusting the count. Writer and
 * reader must use the same byte order and the same delegates in the same order, because nothing
 * else in the stream marks where one value ends and the next begins.
 */
namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Writes and reads plain values of the packed [DBData] blobs on a stream, little-endian unless
/// told otherwise.
/// </summary>
public class BinarySerializer
{
	private readonly Stream stream;
	private readonly bool littleEndian;
	/// <summary>
	/// Every fixed-size value passes through this scratch buffer, so calls on one instance must not
	/// overlap.
	/// </summary>
	private readonly byte[] buffer = new byte[8];

	public BinarySerializer(Stream stream, bool littleEndian = true, bool leaveOpen = false)
	{
		this.stream = stream ?? throw new ArgumentNullException(nameof(stream));
		this.littleEndian = littleEndian;
	}

	private void Write(int count)
	{
		// BitConverter fills the buffer in machine order; when that differs from the chosen order
		// the used bytes are reversed, so 1 written little-endian on a big-endian machine still
		// comes out as 01 00 00 00.
		if (BitConverter.IsLittleEndian != littleEndian) Array.Reverse(buffer, 0, count);
		stream.Write(buffer, 0, count);
	}

	private void Read(int count)
	{
		// ReadExactly throws EndOfStreamException when the stream ends before count bytes are
		// read.
		stream.ReadExactly(buffer, 0, count);
		if (BitConverter.IsLittleEndian != littleEndian) Array.Reverse(buffer, 0, count);
	}

	public void WriteByte(byte value) => stream.WriteByte(value);

	public byte ReadByte()
	{
		int b = stream.ReadByte();
		if (b < 0) throw new EndOfStreamException();
		return (byte)b;
	}

	public void WriteInt32(int value) { BitConverter.TryWriteBytes(buffer, value); Write(4); }
	public int ReadInt32() { Read(4); return BitConverter.ToInt32(buffer, 0); }

	public void WriteUInt32(uint value) { BitConverter.TryWriteBytes(buffer, value); Write(4); }
	public uint ReadUInt32() { Read(4); return BitConverter.ToUInt32(buffer, 0); }

	/// <summary>
	/// ASCII text of a length the reader knows (a tag); no length is written.
	/// </summary>
	public void WriteAscii(string text) { var b = Encoding.ASCII.GetBytes(text ?? ""); stream.Write(b, 0, b.Length); }

	public string ReadAscii(int length)
	{
		var b = new byte[length];
		stream.ReadExactly(b, 0, length);
		return Encoding.ASCII.GetString(b);
	}

	/// <summary>Text of any length: its UTF-8 byte count, then the bytes.</summary>
	public void WriteText(string text) { var b = Encoding.UTF8.GetBytes(text ?? ""); WriteInt32(b.Length); stream.Write(b, 0, b.Length); }

	/// <summary>
	/// The Int32 byte count comes first; for "é" that is 2, followed by its two UTF-8 bytes.
	/// </summary>
	public string ReadText() { var b = new byte[ReadInt32()]; stream.ReadExactly(b, 0, b.Length); return Encoding.UTF8.GetString(b); }
}

/// <summary>
/// Lists and dictionaries on a BinarySerializer: the tag (ASCII), the item count, then the items.
/// </summary>
public class CollectionSerializer
{
	private readonly BinarySerializer s;

	public CollectionSerializer(BinarySerializer serializer) { s = serializer ?? throw new ArgumentNullException(nameof(serializer)); }

	public void SerializeList<T>(IList<T> list, string tag, Action<BinarySerializer, T> write)
	{
		s.WriteAscii(tag);
		// A null list is written as count 0 and so reads back as an empty list.
		s.WriteInt32(list?.Count ?? 0);
		if (list != null)
			foreach (var item in list) write(s, item);
	}

	public List<T> DeserializeList<T>(string tag, Func<BinarySerializer, T> read)
	{
		CheckTag(tag);
		int count = s.ReadInt32();
		// Math.Max keeps the capacity from going negative; a negative count then runs the loop
		// zero times.
		var result = new List<T>(Math.Max(0, count));
		for (int i = 0; i < count; i++) result.Add(read(s));
		return result;
	}

	public void SerializeDictionary<TKey, TValue>(IDictionary<TKey, TValue> dictionary, string tag, Action<BinarySerializer, TKey> writeKey, Action<BinarySerializer, TValue> writeValue)
	{
		s.WriteAscii(tag);
		s.WriteInt32(dictionary?.Count ?? 0);
		if (dictionary != null)
			foreach (var kv in dictionary) { writeKey(s, kv.Key); writeValue(s, kv.Value); }
	}

	public Dictionary<TKey, TValue> DeserializeDictionary<TKey, TValue>(string tag, Func<BinarySerializer, TKey> readKey, Func<BinarySerializer, TValue> readValue) where TKey : notnull
	{
		CheckTag(tag);
		int count = s.ReadInt32();
		var result = new Dictionary<TKey, TValue>();
		for (int i = 0; i < count; i++)
		{
			var key = readKey(s);
			// A repeated key overwrites the earlier entry instead of throwing.
			result[key] = readValue(s);
		}
		return result;
	}

	private void CheckTag(string tag)
	{
		// Reads exactly as many ASCII bytes as the expected tag has characters; a null tag counts
		// as empty.
		var read = s.ReadAscii((tag ?? "").Length);
		if (read != (tag ?? ""))
			throw new InvalidOperationException($"CollectionSerializer: expected tag '{tag}', found '{read}'");
	}
}
