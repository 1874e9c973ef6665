/*
 * Array of stream records whose element factory builds activity-change entries stamped with
 * DownloadTime.
 */
using lornerex.NorvaBex.Tools;
using System;
using 돛;

namespace 덷;

class CardDownloadList : StreamRecordArray<global::돛.ActivityChangeInfo>
{
	public DateTime DownloadTime { get; set; } = DateTime.MinValue;

	public override RecordType 덷()
	{
		return RecordType.돎;
	}

	public override global::돛.ActivityChangeInfo 돎()
	{
		// DownloadTime must be set first; if it is left at DateTime.MinValue, creating an element
		// throws.
		if (this.DownloadTime == DateTime.MinValue)
		{
			throw new Exception(d.hb.돎뎟());
		}

		return new global::돛.ActivityChangeInfo(this.DownloadTime, false);
	}
} // END class CardDownloadList
