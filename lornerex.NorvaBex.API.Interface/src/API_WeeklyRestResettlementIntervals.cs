/*
 * Packs weekly-rest intervals and weekly-rest compensations into byte arrays and reads them back.
 * Each ToBytes writes a seven-letter ASCII magic string and then the Items list through
 * CollectionSerializer, writing each item as fixed-width int32 fields plus one flag byte. The
 * matching FromBytes checks the magic string and reads the same fields in the same order, so any
 * change to one side must be made to the other. A null array gives an empty object, and a wrong
 * magic string throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace lornerex.NorvaBex.API.Interface
{
	public class WeeklyRestWeek
	{
		public SmallTime WeekStart { get; set; }
		public int RequiredMinutes { get; set; }
		public int AssignedMinutes { get; set; }
	}

	public class WeeklyRestInterval
	{
		public List<WeeklyRestWeek> Weeks { get; set; } = new();
		public SmallTime TimeBegin { get; set; }
		public SmallTime TimeEnd { get; set; }
		public bool IsWeekRest { get; set; }
		public bool IrregularTransportEnd { get; set; }
	}

	public class WeeklyRestIntervals
	{
		private const string WEEKLY_REST_INTERVALS_MAGIC_STRING = "WKRESTS";

		public byte[] ToBytes()
		{
			using var ms = new MemoryStream();
			// With leaveOpen set, the MemoryStream stays owned by the using declaration and is
			// still open when ToArray runs.
			var s = new BinarySerializer(ms, leaveOpen: true);
			var cs = new CollectionSerializer(s);

			s.WriteAscii(WEEKLY_REST_INTERVALS_MAGIC_STRING);

			cs.SerializeList(Items, "", (s, item) =>
			{
				s.WriteInt32(item.TimeBegin.Value);
				s.WriteInt32(item.TimeEnd.Value);
				// Bit 0 carries IsWeekRest and bit 1 carries IrregularTransportEnd, so both being
				// true gives flags 3. FromBytes tests the same two bits and ignores the rest.
				byte flags = 0;
				if (item.IsWeekRest) flags |= 1;
				if (item.IrregularTransportEnd) flags |= 2;
				s.WriteByte(flags);
				// The week count is written before the weeks, so one interval with one week takes
				// 4 + 4 + 1 + 4 + 12 = 25 bytes of its own.
				s.WriteInt32(item.Weeks.Count);
				foreach (var i in item.Weeks)
				{
					s.WriteInt32(i.WeekStart.Value);
					s.WriteInt32(i.RequiredMinutes);
					s.WriteInt32(i.AssignedMinutes);
				}
			});

			return ms.ToArray();
		}

		public static global::lornerex.NorvaBex.API.Interface.WeeklyRestIntervals FromBytes(byte[]? data)
		{
			if (data == null) return new();

			using var ms = new MemoryStream(data);
			var s = new BinarySerializer(ms, leaveOpen: true);
			var cs = new CollectionSerializer(s);

			// Only as many characters as the magic string has are read; a mismatch stops reading
			// before any item is built.
			var magic = s.ReadAscii(WEEKLY_REST_INTERVALS_MAGIC_STRING.Length);

			if (magic != WEEKLY_REST_INTERVALS_MAGIC_STRING)
				throw new InvalidOperationException($"Invalid magic string: {magic}");

			var items = cs.DeserializeList("", s =>
			{
				var item = new WeeklyRestInterval
				{
					TimeBegin = new SmallTime(s.ReadInt32()),
					TimeEnd = new SmallTime(s.ReadInt32())
				};
				var flags = s.ReadByte();
				item.IsWeekRest = (flags & 1) != 0;
				item.IrregularTransportEnd = (flags & 2) != 0;

				var count = s.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					item.Weeks.Add(new WeeklyRestWeek
					{
						WeekStart = new SmallTime(s.ReadInt32()),
						RequiredMinutes = s.ReadInt32(),
						AssignedMinutes = s.ReadInt32()
					});
				}
				return item;
			});
			return new global::lornerex.NorvaBex.API.Interface.WeeklyRestIntervals { Items = items };
		}

		public List<WeeklyRestInterval> Items { get; set; } = new();
	}

	public class WeeklyRestCompensation
	{
		public SmallTime Time { get; set; }
		public SmallTime Deadline { get; set; }
		public int RequiredMinutes { get; set; }
		public bool Compensated { get; set; }
		/// <summary>
		/// This value is derived on each read from Placements and is not written by ToBytes, so it
		/// always agrees with the loaded placements; for example, placements of 30 and 45 minutes
		/// give 75.
		/// </summary>
		public int CompensatedMinutes => Placements.Sum(p => p.MinuteLength);
		public List<SmallTimeInterval> Placements { get; set; } = new();
	}

	public class WeeklyRestCompensations
	{
		private const string WEEKLY_REST_COMPENSATIONS_MAGIC_STRING = "WRCOMPS";

		public byte[] ToBytes()
		{
			using var ms = new MemoryStream();
			var s = new BinarySerializer(ms, leaveOpen: true);
			var cs = new CollectionSerializer(s);

			s.WriteAscii(WEEKLY_REST_COMPENSATIONS_MAGIC_STRING);

			cs.SerializeList(Items, "", (s, item) =>
			{
				s.WriteInt32(item.Time.Value);
				s.WriteInt32(item.Deadline.Value);
				s.WriteInt32(item.RequiredMinutes);
				// Only bit 0 is used, and it holds Compensated.
				byte flags = 0;
				if (item.Compensated) flags |= 1;
				s.WriteByte(flags);
				// Each placement is stored as its begin and end values, 8 bytes in all, so a
				// record with two placements takes 12 + 1 + 4 + 16 = 33 bytes.
				s.WriteInt32(item.Placements.Count);
				foreach (var p in item.Placements)
				{
					s.WriteInt32(p.TimeBegin.Value);
					s.WriteInt32(p.TimeEnd.Value);
				}
			});

			return ms.ToArray();
		}

		public static WeeklyRestCompensations FromBytes(byte[]? data)
		{
			if (data == null) return new();

			using var ms = new MemoryStream(data);
			var s = new BinarySerializer(ms, leaveOpen: true);
			var cs = new CollectionSerializer(s);

			var magic = s.ReadAscii(WEEKLY_REST_COMPENSATIONS_MAGIC_STRING.Length);

			if (magic != WEEKLY_REST_COMPENSATIONS_MAGIC_STRING)
				throw new InvalidOperationException($"Invalid magic string: {magic}");
			
			var items = cs.DeserializeList("", s =>
			{
				var item = new WeeklyRestCompensation
				{
					Time = new SmallTime(s.ReadInt32()),
					Deadline = new SmallTime(s.ReadInt32()),
					RequiredMinutes = s.ReadInt32()
				};
				var flags = s.ReadByte();
				item.Compensated = (flags & 1) != 0;
				
				var count = s.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					// C# evaluates arguments left to right, so the first int read becomes the
					// begin and the second the end, which matches the write order.
					item.Placements.Add(new SmallTimeInterval(new SmallTime(s.ReadInt32()), new SmallTime(s.ReadInt32())));
				}
				return item;
			});

			return new global::lornerex.NorvaBex.API.Interface.WeeklyRestCompensations { Items = items };
		}

		public List<WeeklyRestCompensation> Items { get; set; } = new();
	}
}
