/*
 * Wraps one byte from the stream; nm and ToString expose the same Value.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷;

class GnssAccuracy
{
    public byte Value;
    public byte nm => Value;
    public void Read(Stream stream)
    {
        RecordStreamHelper.덷(stream, out Value);
    }
    public override string ToString()
    {
        return Value.ToString();
    }
} // END class GnssAccuracy
