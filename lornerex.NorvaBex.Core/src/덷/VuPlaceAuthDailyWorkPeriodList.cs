/*
 * Array of authenticated place records; it shares tag RecordType.뎫 with
 * VuPlaceDailyWorkPeriodList.
 */
using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷;

class VuPlaceAuthDailyWorkPeriodList : StreamRecordArray<VuPlaceAuthDailyWorkPeriodRecord>
{
	public override RecordType 덷()
	{
		return RecordType.뎫;
	}
} // END class VuPlaceAuthDailyWorkPeriodList
