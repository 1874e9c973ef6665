/*
 * Reads overspeed control data, overspeed event records and time adjustment records from a stream,
 * reusing the code, time and card-number types of the fault and event records.
 * VuOverSpeedingControlData is filled through its StreamRecord override. The event and adjustment
 * blocks follow the count-then-records pattern, in which a one-byte count sets how many records
 * are read and appended. Every Read pulls its fields in a fixed order, so the call order keeps
 * each field aligned with its bytes.
 */
using System.Collections.Generic;
using System.IO;
using d;
using lornerex.NorvaBex.Tools;
using 돛;

namespace 돛
{
	/// <summary>
	/// Filled through the override below rather than a Read method, so a caller holding it as a
	/// StreamRecord drives the read.
	/// </summary>
	internal class VuOverSpeedingControlData : 덷.StreamRecord
	{
		[bbTreezNode("LastOverspeedControlTime")]
		public 뎬 LastOverspeedControlTime = new 뎬();

		[bbTreezNode("FirstOverspeedSince")]
		public 뎬 FirstOverspeedSince = new 뎬();

		[bbTreezNode("NumberOfOverspeedSince")]
		public 덷.OverspeedNumber NumberOfOverspeedSince = new 덷.OverspeedNumber();

		/// <summary>
		/// The length argument is not used; the record reads two time fields and then one count, in
		/// that order.
		/// </summary>
		public override void 덷(Stream stream, int length = -1)
		{
			LastOverspeedControlTime.덷(stream, 4);
			FirstOverspeedSince.덷(stream, 4);
			NumberOfOverspeedSince.Read(stream);
		}

		public override string ToString()
		{
			// Returns the same hb.덵돏() string for every instance; none of the read values appear
			// in it.
			return hb.덵돏();
		}
	}
}

namespace 돎
{
	internal partial class Speed
	{
		/// <summary>
		/// Raw byte as read; ToString prints it as a plain decimal number.
		/// </summary>
		public byte Value;

		public override string ToString()
		{
			return Value.ToString();
		}

		public void Read(Stream stream)
		{
			덷.RecordStreamHelper.덷(stream, out Value);
		}
	}
}

namespace 돛
{
	/// <summary>
	/// Adds no members; it only gives the maximum speed its own type over Speed, and SpeedAverage
	/// below does the same for the average.
	/// </summary>
	internal class SpeedMax : global::돎.Speed
	{
	}

	internal class SpeedAverage : global::돎.Speed
	{
	}
}

namespace 돎
{
	internal partial class VuOverSpeedingEventRecord
	{
		/// <summary>
		/// Shares the code and time fields with VuEventRecord, but keeps only the driver-slot begin
		/// card number and puts the two speed bytes between the times and that card number.
		/// </summary>
		[bbTreezNode("EventType")]
		public 덷.EventFaultType EventType = new 덷.EventFaultType();

		[bbTreezNode("EventRecordPurpose")]
		public 덷.EventFaultRecordPurpose EventRecordPurpose = new 덷.EventFaultRecordPurpose();

		[bbTreezNode("EventBeginTime")]
		public 뎬 EventBeginTime = new 뎬();

		[bbTreezNode("EventEndTime")]
		public 뎬 EventEndTime = new 뎬();

		[bbTreezNode("MaxSpeedValue")]
		public SpeedMax MaxSpeedValue = new SpeedMax();

		[bbTreezNode("AverageSpeedValue")]
		public SpeedAverage AverageSpeedValue = new SpeedAverage();

		[bbTreezNode("CardNumberDriverSlotBegin", false)]
		public 덷.뎯 CardNumberDriverSlotBegin = new 덷.뎯();

		[bbTreezNode("SimilarEventsNumber")]
		public 덷.SimilarEventsNumber SimilarEventsNumber = new 덷.SimilarEventsNumber();

		public override string ToString()
		{
			return hb.돇뎳() + EventBeginTime?.ToString() + hb.돈() + EventType?.ToString();
		}

		public void Read(Stream stream)
		{
			// Order is type, purpose, begin and end time, maximum and then average speed, card
			// number, then similar-events count; swapping the two speed reads would swap their
			// values without any error.
			EventType.Read(stream);
			EventRecordPurpose.Read(stream);
			EventBeginTime.덷(stream, 4);
			EventEndTime.덷(stream, 4);
			MaxSpeedValue.Read(stream);
			AverageSpeedValue.Read(stream);
			CardNumberDriverSlotBegin.덷(stream);
			SimilarEventsNumber.Read(stream);
		}
	}

	internal class VuOverSpeedingEventData
	{
		/// <summary>
		/// Read first; the loop below runs exactly this many times, from 0 up to 255.
		/// </summary>
		public byte NoOfVuOverSpeedingEvents;

		[bbTreezNode("VuOverSpeedingEventRecords", false)]
		public List<VuOverSpeedingEventRecord> VuOverSpeedingEventRecords = new List<VuOverSpeedingEventRecord>();

		public void Read(Stream stream)
		{
			덷.RecordStreamHelper.덷(stream, out NoOfVuOverSpeedingEvents);
			for (int i = 1; i <= NoOfVuOverSpeedingEvents; i++)
			{
				VuOverSpeedingEventRecord item = new VuOverSpeedingEventRecord();
				item.Read(stream);
				VuOverSpeedingEventRecords.Add(item);
			}
		}
	}
}

namespace 돛
{
	/// <summary>
	/// Adds no members; it only gives the manufacturer name and, below, the address their own
	/// types.
	/// </summary>
	internal class VuManufacturerName : 덷.뎊
	{
	}

	internal class VuManufacturerAddress : 덷.뎕
	{
	}
}

namespace 돎
{
	internal partial class VuTimeAdjustmentRecord
	{
		/// <summary>
		/// The two time values come first, followed by workshop name, address and card number, as
		/// Read shows.
		/// </summary>
		[bbTreezNode("OldTimeValue")]
		public 뎬 OldTimeValue = new 뎬();

		[bbTreezNode("NewTimeValue")]
		public 뎬 NewTimeValue = new 뎬();

		[bbTreezNode("WorkshopName")]
		public 덷.뎊 WorkshopName = new 덷.뎊();

		[bbTreezNode("WorkshopAddress")]
		public 덷.뎕 WorkshopAddress = new 덷.뎕();

		[bbTreezNode("WorkshopCardNumber", false)]
		public 덷.뎯 WorkshopCardNumber = new 덷.뎯();

		public override string ToString()
		{
			// Returns the fixed hb.돇덹() string only; none of the read fields appear in it.
			return hb.돇덹();
		}

		public void Read(Stream stream)
		{
			OldTimeValue.덷(stream, 4);
			NewTimeValue.덷(stream, 4);
			WorkshopName.덷(stream);
			WorkshopAddress.덷(stream);
			WorkshopCardNumber.덷(stream);
		}
	}

	internal class VuTimeAdjustmentData
	{
		/// <summary>
		/// Same count-then-records pattern as VuOverSpeedingEventData; a count of 0 reads nothing
		/// and leaves the list empty.
		/// </summary>
		public byte NoOfVuTimeAdjustments;

		[bbTreezNode("VuTimeAdjustmentRecords", false)]
		public List<VuTimeAdjustmentRecord> VuTimeAdjustmentRecords = new List<VuTimeAdjustmentRecord>();

		public void Read(Stream stream)
		{
			덷.RecordStreamHelper.덷(stream, out NoOfVuTimeAdjustments);
			for (int i = 1; i <= NoOfVuTimeAdjustments; i++)
			{
				VuTimeAdjustmentRecord item = new VuTimeAdjustmentRecord();
				item.Read(stream);
				VuTimeAdjustmentRecords.Add(item);
			}
		}
	}
}
