/*
 * Reads a serial number, a month-year, a type and a manufacturer code in that order, then rewrites
 * MonthYear in place. After Read, MonthYear no longer holds the raw value.
 */
using System;
using System.IO;
using lornerex.NorvaBex.Tools;
using 덷;
using 돎;

namespace 덷;

/// <summary>
/// used for sensors
/// </summary>
partial class ExtendedSerialNumber
{
    [bbTreezNode("serialNumber", true)]
    public uint SerialNumber = 0;
    [bbTreezNode("monthYear", true)]
    public ushort MonthYear = 0;
    [bbTreezNode("type", true)]
    public 돁 Type = new();
    [bbTreezNode("manufacturerCode", true)]
    public global::돎.뎡 ManufacturerCode = new();

    public void Read(Stream stream)
    {
        RecordStreamHelper.덷(stream, out SerialNumber);
        RecordStreamHelper.덷(stream, out MonthYear);
        Type.덷(stream);
        ManufacturerCode.덷(stream);
        // Each 4-bit nibble counts as one decimal digit, so 0x1224 gives 1, 2, 2 and 4 and becomes
        // 1224. A nibble above 9, as in 0x00A0, still adds 10 tens, giving 100.
        int num = (MonthYear & 0xF000) >> 12;
        int num2 = (MonthYear & 0xF00) >> 8;
        int num3 = (MonthYear & 0xF0) >> 4;
        int num4 = MonthYear & 0xF;
        MonthYear = (ushort)(num * 1000 + num2 * 100 + num3 * 10 + num4);
    }
}
