/*
 * Holds a pending download request that several threads share. The request is either a manual one,
 * with a day range and section flags, or a numeric period range with two card-slot flags. Every
 * field of the request holder is read and written under one private lock, and Clear resets them
 * all together. IsEmpty, IsCardRequest and ToString build their answers from these same fields,
 * and a manual request takes precedence over the period and slot values.
 */
using System.Text;

namespace lornerex.NorvaBex.Core.Services.DBRIII
{
	public class bbDBRIIIManualDownloadRequest
	{
		public DateTime DayStart { get; set; } = DateTime.MinValue;
		public DateTime DayEnd { get; set; } = DateTime.MinValue;

		/// <summary>
		/// This is fixed to true and cannot be switched off, unlike the other section flags.
		/// </summary>
		public bool Overview => true;
		public bool EventsAndFaults { get; set; } = true;
		public bool DetailedSpeed { get; set; } = false;
		public bool TechnicalData { get; set; } = false;
		public bool CardSlot1 { get; set; } = false;
		public bool CardSlot2 { get; set; } = false;
	}

	public class bbDBRIIIDownloadRequest_ths
	{
		/// <summary>
		/// Guards every private field. ToString takes it and then re-enters it through IsEmpty and
		/// IsManualRequest, which works because a C# lock is reentrant for the same thread.
		/// </summary>
		private readonly object LOCK = new();

		private bbDBRIIIManualDownloadRequest? manual = null;
		public bbDBRIIIManualDownloadRequest? ManualRequest { get { lock (LOCK) return manual; } set { lock (LOCK) manual = value; } }

		private int p1 = 0;
		/// <summary>
		/// period start
		/// </summary>
		public int PeriodStart { get { lock (LOCK) return p1; } set { lock (LOCK) p1 = value; } }

		private int p2 = 0;
		/// <summary>
		/// period end
		/// </summary>
		public int PeriodEnd { get { lock (LOCK) return p2; } set { lock (LOCK) p2 = value; } }

		private bool s1 = false;
		/// <summary>
		/// Slot1
		/// </summary>
		public bool Slot1 { get { lock (LOCK) return s1; } set { lock (LOCK) s1 = value; } }
		/// <summary>
		/// Resets the period, both slots and the manual request inside one lock, so a reader never
		/// sees a half-cleared request.
		/// </summary>
		public void Clear()
		{
			lock (LOCK)
			{
				p1 = 0;
				p2 = 0;
				s1 = false;
				s2 = false;
				manual = null;
			}
		}
		private bool s2 = false;
		/// <summary>
		/// Slot2
		/// </summary>
		public bool Slot2 { get { lock (LOCK) return s2; } set { lock (LOCK) s2 = value; } }

		/// <summary>
		/// Any manual request makes this false. Otherwise the request is empty only when the period
		/// start is zero or negative and neither slot is set, so a PeriodEnd on its own never
		/// counts.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				if (ManualRequest != null)
				{
					return false;
				}

				lock (LOCK)
				{
					return (p1 <= 0) && (!s1) && (!s2);
				}
			}
		}
		public bool IsCardRequest { get { lock (LOCK) return s1 || s2; } }
		public bool IsManualRequest { get { lock (LOCK) return ManualRequest != null; } }

		public override string ToString()
		{
			lock (LOCK)
			{
				if (IsEmpty)
				{
					return d.hb.돏덶();
				}
				else if (IsManualRequest)
				{
					return d.hb.돏덭();
				}
				else
				{
					StringBuilder sb = new StringBuilder();

					if (p1 > 0)
					{
						sb.Append(d.hb.돏뎍());
						sb.Append(p1);

						// The end is appended only when it is greater than the start. For example,
						// p1=5 and p2=5 prints just 5, while p1=5 and p2=8 prints 5, a separator,
						// then 8.
						if (p2 > p1)
						{
							sb.Append(d.hb.뎾());
							sb.Append(p2);
						}
					}

					if (s1)
					{
						// Puts a space before the slot text only when period text or an earlier
						// slot is already present.
						if (sb.Length > 0)
							sb.Append(' ');

						sb.Append(d.hb.돎뎣());
					}
					if (s2)
					{
						if (sb.Length > 0)
							sb.Append(' ');

						sb.Append(d.hb.돏뎗());
					}

					return sb.ToString();
				}
			}
		}
	}
}
