/*
 * Holds a single byte taken from the stream; Value stays 0 until Read runs.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷;

class CalibrationSealData // 캘리용 seal data
{
    public byte Value = 0;
	public void Read(Stream stream)
	{
		RecordStreamHelper.덷(stream, out Value);
	}
	public override string ToString()
	{
		return Value.ToString();
	}
}
