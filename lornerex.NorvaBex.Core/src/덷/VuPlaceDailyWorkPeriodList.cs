/*
 * Array of VuPlaceDailyWorkPeriodRecord entries; its tag RecordType.뎫 equals that of the
 * authenticated list.
 */
using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷;

class VuPlaceDailyWorkPeriodList : StreamRecordArray<돛.VuPlaceDailyWorkPeriodRecord>
{
    public override RecordType 덷()
    {
        return RecordType.뎫;
    }
} // END class VuPlaceDailyWorkPeriodList
