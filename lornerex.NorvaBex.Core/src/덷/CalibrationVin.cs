/*
 * Gets a length-16 raw block from the stream and stores its helper-made string, which ToString
 * returns; Value is empty before Read.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷;

/// <summary>
/// 캘리용 차대번호
/// </summary>
class CalibrationVin // calibration VIN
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
