/*
 * Stream record array of VuCardIWRecord entries, tagged RecordType.뎓.
 */
using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷;

class VuCardIWList : StreamRecordArray<VuCardIWRecord>
{
    public override RecordType 덷()
    {
        return RecordType.뎓;
    }
} // END class VuCardIWList
