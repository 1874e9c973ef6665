using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷;

/// <summary>
/// A list of authenticated place records. It shares the list kind 뎫 with the plain place list.
/// </summary>
class VuPlaceAuthDailyWorkPeriodList : StreamRecordArray<VuPlaceAuthDailyWorkPeriodRecord>
{
	public override 덹 덷()
	{
		return 덹.뎫;
	}
} // END class VuPlaceAuthDailyWorkPeriodList
