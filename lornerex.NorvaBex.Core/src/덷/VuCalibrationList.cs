using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷;

/// <summary>
/// A list of calibration records. 덷() returns the list kind 뎚.
/// </summary>
class VuCalibrationList : StreamRecordArray<VuCalibrationRecord>
{
    public override 덹 덷()
    {
        return 덹.뎚;
    }
}
