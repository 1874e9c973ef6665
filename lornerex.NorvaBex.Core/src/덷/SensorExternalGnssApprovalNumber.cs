/*
 * Does the same length-16 read as SensorApprovalNumber, but Value is private, starts as stored
 * text and is shown only through ToString.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷;

class SensorExternalGnssApprovalNumber
{
	private string Value = d.hb.돏();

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
