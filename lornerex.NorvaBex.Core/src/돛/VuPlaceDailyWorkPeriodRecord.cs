/*
 * Reads a full card number and generation, followed by a PlaceRecord with its GNSS place; length
 * is unused.
 */
using lornerex.NorvaBex.Tools;
using System.IO;

namespace 돛;

class VuPlaceDailyWorkPeriodRecord : 덷.StreamRecord
{
    [bbTreezNode("FullCardNumberAndGeneration", false)]
    public 덷.뎻 FullCardNumberAndGeneration = new();
    [bbTreezNode("PlaceRecord", false)]
    public 덷.PlaceRecord PlaceRecord = new();

    public override void 덷(Stream stream, int length)
    {
        FullCardNumberAndGeneration.덷(stream);
        PlaceRecord.Read(stream);
    }
    public override string ToString()
    {
        // Fixed text only; PlaceRecord.ToString gives the entry time instead.
        return d.hb.뎓뎸();
    }

} // END class VuPlaceDailyWorkPeriodRecord
