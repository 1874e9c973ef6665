/*
 * Model types for time-keyed records. Most keep a dictionary from MediumTime to a small value and
 * pack it through Packing, which writes a seven-letter tag, the entry count, then each key
 * followed by its value. SmallTimeIntervals packs its range first and then its intervals under its
 * own tag. FromBytes on null data gives an empty object, and a wrong tag throws. Some types also
 * derive views from their entries: gaps in a range, begin-to-end intervals, a time-sorted list and
 * a lookup by time.
 */
namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Time-keyed records of a download (activities, positions, conditions, ...). The ones stored as
/// [DBData] pack to bytes: a tag, the count, then key and value per entry.
/// </summary>
public class MediumTimeInterval
{
	public MediumTime TimeBegin { get; set; }
	public MediumTime TimeEnd { get; set; }
}

public class MediumTimeIntervals
{
	public List<MediumTimeInterval> Items { get; set; } = new();
}

public class SmallTimeIntervals
{
	public List<SmallTimeInterval> Items { get; set; } = new();

	/// <summary>
	/// The range the intervals lie in; Inversion gives the gaps inside it.
	/// </summary>
	public SmallTime TimeBegin { get; set; } = SmallTime.MinValue;
	/// <summary>
	/// With both ends at MinValue the range is empty, so Inversion returns no gaps.
	/// </summary>
	public SmallTime TimeEnd { get; set; } = SmallTime.MinValue;

	public SmallTimeIntervals() { }

	public SmallTimeIntervals(SmallTime timeBegin, SmallTime timeEnd) { TimeBegin = timeBegin; TimeEnd = timeEnd; }

	public void Add(SmallTime timeBegin, SmallTime timeEnd) => Items.Add(new SmallTimeInterval(timeBegin, timeEnd));

	/// <summary>
	/// The parts of [TimeBegin, TimeEnd] no interval covers.
	/// </summary>
	public SmallTimeIntervals Inversion()
	{
		var result = new SmallTimeIntervals { TimeBegin = TimeBegin, TimeEnd = TimeEnd };
		// A cursor walks from TimeBegin past each non-empty interval in start order, and every
		// stretch between the cursor and the next start becomes a gap, cut at TimeEnd. Example
		// over [0,100] with [10,20], [15,30] and [50,60]: gap [0,10] and cursor 20, then cursor
		// 30, gap [30,50] and cursor 60, and the last step adds [60,100].
		var cursor = TimeBegin;
		foreach (var i in Items.Where(i => !i.IsEmpty).OrderBy(i => i.TimeBegin))
		{
			if (i.TimeBegin > cursor) result.Add(cursor, i.TimeBegin < TimeEnd ? i.TimeBegin : TimeEnd);
			// Overlapping or nested intervals only move the cursor forward, never back.
			if (i.TimeEnd > cursor) cursor = i.TimeEnd;
			// Once the range is covered, no later interval can add a gap.
			if (cursor >= TimeEnd) break;
		}
		// Covers the tail after the last interval, or the whole range when there are no intervals.
		if (cursor < TimeEnd) result.Add(cursor, TimeEnd);
		return result;
	}

	public byte[] ToBytes()
	{
		using var ms = new MemoryStream();
		var s = new BinarySerializer(ms, true);
		// Layout: begin and end as Int32, then the SMTINTS tag, the count and a begin/end Int32
		// pair per interval; FromBytes reads them back in this order.
		s.WriteInt32(TimeBegin.Value);
		s.WriteInt32(TimeEnd.Value);
		new CollectionSerializer(s).SerializeList(Items, "SMTINTS", (s, i) => { s.WriteInt32(i.TimeBegin.Value); s.WriteInt32(i.TimeEnd.Value); });
		return ms.ToArray();
	}

	public static SmallTimeIntervals FromBytes(byte[] data)
	{
		// Null data gives an empty object with the default range.
		if (data == null) return new SmallTimeIntervals();
		using var ms = new MemoryStream(data);
		var s = new BinarySerializer(ms, true);
		var r = new SmallTimeIntervals { TimeBegin = new SmallTime(s.ReadInt32()), TimeEnd = new SmallTime(s.ReadInt32()) };
		r.Items = new CollectionSerializer(s).DeserializeList("SMTINTS", s => new SmallTimeInterval(new SmallTime(s.ReadInt32()), new SmallTime(s.ReadInt32())));
		return r;
	}
}

public class GNSSPosition
{
	public GNSSPosition() { }

	/// <summary>A position in degrees, its accuracy and where it comes from.</summary>
	public GNSSPosition(double latitude, double longitude, float accuracy, GNSSSource source)
	{
		// The offsets keep the stored values non-negative: latitude 48.5 gives 1,385,000,000, and
		// the top of 180*1e7 still fits an int, while longitude reaches 360*1e7 = 3,600,000,000,
		// which needs the uint.
		LatitudeInt = (int)Math.Round((latitude + 90) * 1e7);
		LongitudeInt = (uint)Math.Round((longitude + 180) * 1e7);
		// The cast drops the fraction, so 4.7 is stored as 4.
		AccuracyByte = (byte)accuracy;
		Source = source;
	}

	/// <summary>
	/// Degrees offset by +90 (latitude) and +180 (longitude), times 1e7.
	/// </summary>
	public int LatitudeInt { get; set; }
	public uint LongitudeInt { get; set; }
	public byte AccuracyByte { get; set; }
	public GNSSSource Source { get; set; }

	public double Latitude => LatitudeInt / 1e7 - 90;
	public double Longitude => LongitudeInt / 1e7 - 180;
	public float Accuracy => AccuracyByte;
}

public class GNSSPositions
{
	public Dictionary<MediumTime, GNSSPosition> Dictionary { get; set; } = [];

	public void Add(MediumTime time, GNSSPosition position) => Dictionary[time] = position;

	/// <summary>
	/// Each value takes 10 bytes after its 5-byte key: Int32 latitude, UInt32 longitude, then
	/// accuracy and source as one byte each.
	/// </summary>
	public byte[] ToBytes() => Packing.ToBytes(Dictionary, "GNSSPOS",
		(s, v) => { s.WriteInt32(v.LatitudeInt); s.WriteUInt32(v.LongitudeInt); s.WriteByte(v.AccuracyByte); s.WriteByte((byte)v.Source); });
	public static GNSSPositions FromBytes(byte[] data) => new() { Dictionary = Packing.FromBytes(data, "GNSSPOS",
		s => new GNSSPosition { LatitudeInt = s.ReadInt32(), LongitudeInt = s.ReadUInt32(), AccuracyByte = s.ReadByte(), Source = (GNSSSource)s.ReadByte() }) };
}

public class SpecificConditions
{
	public Dictionary<MediumTime, SpecificConditionType> Dictionary { get; set; } = [];

	public List<(MediumTime TimeBegin, MediumTime TimeEnd)> GetOutOfScopeIntervals(MediumTime? until = null) => Intervals(SpecificConditionType.OutOfScopeBegin, SpecificConditionType.OutOfScopeEnd, until);
	public List<(MediumTime TimeBegin, MediumTime TimeEnd)> GetFerryTrainIntervals(MediumTime? until = null) => Intervals(SpecificConditionType.FerryTrainCrossingBegin, SpecificConditionType.FerryTrainCrossingEnd, until);

	/// <summary>
	/// From each begin entry to the next end entry; a begin without end stays open (MaxValue), or
	/// ends at <paramref name="until"/> when given.
	/// </summary>
	private List<(MediumTime, MediumTime)> Intervals(SpecificConditionType begin, SpecificConditionType end, MediumTime? until)
	{
		var result = new List<(MediumTime, MediumTime)>();
		MediumTime? open = null;
		// Entries are walked in time order. A begin while one is already open keeps the first
		// start, and an end with nothing open is ignored. Example: begin 10:00, begin 10:05, end
		// 11:00, end 11:30 gives one interval, 10:00-11:00.
		foreach (var kv in Dictionary.OrderBy(kv => kv.Key))
		{
			if (kv.Value == begin) open ??= kv.Key;
			else if (kv.Value == end && open.HasValue) { result.Add((open.Value, kv.Key)); open = null; }
		}
		if (open.HasValue) result.Add((open.Value, until ?? MediumTime.MaxValue));
		return result;
	}

	public byte[] ToBytes() => Packing.ToBytes(Dictionary, "SPECCON", (s, v) => s.WriteByte((byte)v));
	public static SpecificConditions FromBytes(byte[] data) => new() { Dictionary = Packing.FromBytes(data, "SPECCON", s => (SpecificConditionType)s.ReadByte()) };
}

public class LoadUnloadOperationItem
{
	public MediumTime Time { get; set; }
	public LoadUnloadOperation Operation { get; set; }
}

public class LoadUnloadOperations
{
	public Dictionary<MediumTime, LoadUnloadOperation> Dictionary { get; set; } = [];

	/// <summary>
	/// Dictionary order is not time order, so the list is sorted by key.
	/// </summary>
	public List<LoadUnloadOperationItem> ToSortedList()
		=> Dictionary.OrderBy(kv => kv.Key).Select(kv => new LoadUnloadOperationItem { Time = kv.Key, Operation = kv.Value }).ToList();

	public byte[] ToBytes() => Packing.ToBytes(Dictionary, "LOADUNL", (s, v) => s.WriteByte((byte)v));
	public static LoadUnloadOperations FromBytes(byte[] data) => new() { Dictionary = Packing.FromBytes(data, "LOADUNL", s => (LoadUnloadOperation)s.ReadByte()) };
}

public class LoadTypeEntries
{
	public Dictionary<MediumTime, LoadType> Dictionary { get; set; } = [];
}

public class DriverWorkPeriods
{
	public Dictionary<MediumTime, DriverWorkPeriodType> Dictionary { get; set; } = [];
}

public class VehicleOdometerValues
{
	public Dictionary<MediumTime, uint> Dictionary { get; set; } = [];

	/// <summary>
	/// The odometer value of the last entry at or before time, or defaultValue when there is none.
	/// </summary>
	public long GetOdometerValueAtOrBefore(DateTime time, long defaultValue)
	{
		// Converting to MediumTime drops parts of a second and throws outside SmallTime's range.
		MediumTime t = time;
		long result = defaultValue;
		MediumTime best = MediumTime.MinValue;
		bool found = false;
		// The dictionary is unordered, so every entry is checked and the latest key not after t
		// wins. Example: 08:00 → 1000 and 09:00 → 1050 give 1000 at 08:30 and the default at
		// 07:00.
		foreach (var kv in Dictionary)
		{
			if (kv.Key <= t && (!found || kv.Key > best))
			{
				best = kv.Key;
				result = kv.Value;
				found = true;
			}
		}
		return result;
	}

	public byte[] ToBytes() => Packing.ToBytes(Dictionary, "ODOMETR", (s, v) => s.WriteUInt32(v));
	public static VehicleOdometerValues FromBytes(byte[] data) => new() { Dictionary = Packing.FromBytes(data, "ODOMETR", s => s.ReadUInt32()) };
}

/// <summary>
/// Card insertions of a vehicle: true at an insertion, false at a withdrawal.
/// </summary>
public class DriverCardInsertions
{
	public Dictionary<MediumTime, bool> Dictionary { get; set; } = [];

	public byte[] ToBytes() => Packing.ToBytes(Dictionary, "CRDINSR", (s, v) => s.WriteByte(v ? (byte)1 : (byte)0));
	/// <summary>
	/// Only a byte of 1 reads as true; any other byte reads as false.
	/// </summary>
	public static DriverCardInsertions FromBytes(byte[] data) => new() { Dictionary = Packing.FromBytes(data, "CRDINSR", s => s.ReadByte() == 1) };
}

public class LegalReference
{
	public string LawCode { get; set; } = "";
	public string Section { get; set; } = "";
	public string Subsection { get; set; } = "";
	public string Point { get; set; } = "";
}

public class AetrDayInterval
{
	public SmallTime TimeBegin { get; set; }
	public SmallTime RestBegin { get; set; }
	public SmallTime TimeEnd { get; set; }

	public AetrDayInterval(SmallTime timeBegin, SmallTime restBegin, SmallTime timeEnd)
	{
		TimeBegin = timeBegin;
		RestBegin = restBegin;
		TimeEnd = timeEnd;
	}
}

/// <summary>
/// The shared dictionary packing: each key is 5 bytes, Int32 minutes then the seconds byte,
/// followed by whatever the caller's delegate writes for the value.
/// </summary>
internal static class Packing
{
	internal static byte[] ToBytes<T>(Dictionary<MediumTime, T> dictionary, string tag, Action<BinarySerializer, T> writeValue)
	{
		using var ms = new MemoryStream();
		new CollectionSerializer(new BinarySerializer(ms, true)).SerializeDictionary(dictionary, tag,
			(s, k) => { s.WriteInt32(k.Minutes); s.WriteByte(k.Seconds); }, writeValue);
		return ms.ToArray();
	}

	internal static Dictionary<MediumTime, T> FromBytes<T>(byte[] data, string tag, Func<BinarySerializer, T> readValue)
	{
		// An empty array is not treated like null: reading the tag runs past the end and throws.
		if (data == null) return [];
		using var ms = new MemoryStream(data);
		return new CollectionSerializer(new BinarySerializer(ms, true)).DeserializeDictionary(tag,
			s => new MediumTime(s.ReadInt32(), s.ReadByte()), readValue);
	}
}
