/*
 * Reads a full card number and generation, then an authenticated place record; the length argument
 * is ignored.
 */
using lornerex.NorvaBex.Tools;
using System.IO;
using 덷;

namespace 돛;

class VuPlaceAuthDailyWorkPeriodRecord : 덷.StreamRecord
{
    [bbTreezNode("FullCardNumberAndGeneration", false)]
    public 덷.뎻 FullCardNumberAndGeneration = new();
    [bbTreezNode("PlaceAuthRecord", false)]
    public 덷.PlaceAuthRecord PlaceAuthRecord = new();
    public override void 덷(Stream stream, int length)
    {
        FullCardNumberAndGeneration.덷(stream);
        PlaceAuthRecord.Read(stream);
    }
    public override string ToString()
    {
        // Returns fixed text, not the place data.
        return d.hb.뎓뎕();
    }

} // END class VuPlaceAuthDailyWorkPeriodRecord
