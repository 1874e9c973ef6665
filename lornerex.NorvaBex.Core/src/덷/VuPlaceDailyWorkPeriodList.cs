using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷;

/// <summary>
/// A list of VU place records. 덷() returns the list kind 뎫.
/// </summary>
class VuPlaceDailyWorkPeriodList : StreamRecordArray<돛.VuPlaceDailyWorkPeriodRecord>
{
    public override 덹 덷()
    {
        return 덹.뎫;
    }
} // END class VuPlaceDailyWorkPeriodList
