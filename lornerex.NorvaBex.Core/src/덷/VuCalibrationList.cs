/*
 * Array of VuCalibrationRecord entries, tagged RecordType.뎚 like VuCalibrationV2List.
 */
using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷;

class VuCalibrationList : StreamRecordArray<VuCalibrationRecord>
{
    public override RecordType 덷()
    {
        return RecordType.뎚;
    }
}
