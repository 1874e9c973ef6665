/*
 * Gets a length-16 raw block from the stream and keeps its helper-made string; Value is empty
 * before Read.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷;

partial class SensorApprovalNumber
{
	public string Value = string.Empty;

	public void Read(Stream stream)
	{
		byte[] rawData;
		RecordStreamHelper.덷(stream, out rawData, 16);
		Value = RecordStreamHelper.덷(rawData, -1);
	}

	public override string ToString()
	{
		return Value;
	}
}
