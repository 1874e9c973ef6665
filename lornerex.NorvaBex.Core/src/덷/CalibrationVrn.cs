/*
 * Gets a length-12 raw block from the stream and stores its helper-made string, which ToString
 * returns; Value is empty before Read.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷;

/// <summary>
/// 캘리용 차량번호판
/// </summary>
class CalibrationVrn // calibration VRN
{
    public string Value = string.Empty;

    public void Read(Stream stream)
    {
        byte[] rawData;
        RecordStreamHelper.덷(stream, out rawData, 12);

        Value = RecordStreamHelper.덷(rawData, -1);
    }

    public override string ToString()
    {
        return Value;
    }
}
