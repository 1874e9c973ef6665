using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷;

/// <summary>
/// A list of paired sensor records. 덷() returns the list kind 돣.
/// </summary>
class VuSensorPairedList : StreamRecordArray<VuSensorPairedRecord>
{
    public override 덹 덷()
    {
        return 덹.돣;
    }
} // END class VuSensorPairedList
