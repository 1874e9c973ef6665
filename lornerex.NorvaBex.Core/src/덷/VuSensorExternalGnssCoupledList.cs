/*
 * Stream record array of external GNSS coupling records, tagged RecordType.뎵.
 */
using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷;

class VuSensorExternalGnssCoupledList : StreamRecordArray<VuSensorExternalGnssCoupledRecord>
{
    public override RecordType 덷()
    {
        return RecordType.뎵;
    }
} // END class VuSensorExternalGnssCoupledList
