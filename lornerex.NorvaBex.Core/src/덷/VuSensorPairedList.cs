/*
 * Stream record array of VuSensorPairedRecord entries, tagged RecordType.돣.
 */
using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷;

class VuSensorPairedList : StreamRecordArray<VuSensorPairedRecord>
{
    public override RecordType 덷()
    {
        return RecordType.돣;
    }
} // END class VuSensorPairedList
