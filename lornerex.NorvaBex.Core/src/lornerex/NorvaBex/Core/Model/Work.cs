using System;
using System.Collections.Generic;

namespace lornerex.NorvaBex.Core.Model.Work
{
    /// <summary>A span of time from From to To; the duration is in minutes.</summary>
    public class Duty
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }

        public double Duration
        {
            get { return (To - From).TotalMinutes; }
            set { To = From.AddMinutes(value); }
        }

        public Duty() { }

        public Duty(DateTime from, DateTime to)
        {
            From = from;
            To = to;
        }
    }

    /// <summary>A break piece; IsValid tells whether it made a valid break.</summary>
    public class BreakItem : Duty
    {
        public bool IsValid { get; set; }

        public BreakItem(DateTime from, DateTime to) : base(from, to) { }
    }

    /// <summary>A list of spans.</summary>
    public class IntervalList
    {
        public List<Duty> Items { get; } = new List<Duty>();

        public double Sum
        {
            get
            {
                double sum = 0d;
                foreach (Duty item in Items)
                {
                    sum += item.Duration;
                }
                return sum;
            }
        }

        public void Add(Duty item) => Items.Add(item);

        public void Clear() => Items.Clear();

        /// <summary>
        /// Sorts the spans and joins overlapping ones; with touching also those that meet.
        /// </summary>
        public void Merge(bool touching)
        {
            Items.Sort((a, b) => a.From.CompareTo(b.From));
            for (int i = Items.Count - 1; i > 0; i--)
            {
                Duty previous = Items[i - 1];
                if (Items[i].From < previous.To || (touching && Items[i].From == previous.To))
                {
                    if (Items[i].To > previous.To)
                    {
                        previous.To = Items[i].To;
                    }
                    Items.RemoveAt(i);
                }
            }
        }

        /// <summary>The parts of the spans that fall inside from..to.</summary>
        public IntervalList Between(DateTime from, DateTime to)
        {
            IntervalList list = new IntervalList();
            foreach (Duty item in Items)
            {
                DateTime s = item.From > from ? item.From : from;
                DateTime e = item.To < to ? item.To : to;
                if (e > s)
                {
                    list.Add(new Duty(s, e));
                }
            }
            return list;
        }
    }

    /// <summary>A rest span that counts towards the weekly rest.</summary>
    public class WeekInterval : Duty
    {
        public WeekInterval(DateTime from, DateTime to) : base(from, to) { }

        public WeekInterval(Duty rest) : base(rest.From, rest.To) { }
    }

    /// <summary>
    /// Rest owed for a shortened rest: Missing minutes from From, to be made up by To.
    /// </summary>
    public class Compensation
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public int Kind { get; set; }
        public double Missing { get; set; }
        public bool IsSettled => Missing <= 0d;

        public Compensation(DateTime from, int kind, double missing, DateTime due)
        {
            From = from;
            Kind = kind;
            Missing = missing;
            To = due;
        }
    }

    /// <summary>The rest owed and the surplus rest that may settle it.</summary>
    public class CompensationPlan
    {
        public List<Compensation> Compensations { get; } = new List<Compensation>();
        public List<Duty> Surpluses { get; } = new List<Duty>();

        /// <summary>
        /// Settles each compensation, oldest first, from surplus rest that starts after it is owed
        /// and before it is due; used surplus is taken off the front of its span.
        /// </summary>
        public void Settle()
        {
            foreach (Compensation compensation in Compensations)
            {
                foreach (Duty surplus in Surpluses)
                {
                    if (compensation.IsSettled)
                    {
                        break;
                    }
                    if (surplus.From < compensation.From || surplus.From >= compensation.To || surplus.Duration <= 0d)
                    {
                        continue;
                    }
                    double taken = Math.Min(surplus.Duration, compensation.Missing);
                    compensation.Missing -= taken;
                    surplus.From = surplus.From.AddMinutes(taken);
                }
            }
        }
    }

    /// <summary>The weekly rest spans of a roster.</summary>
    public class WorkData
    {
        public List<WeekInterval> WeekIntervals { get; } = new List<WeekInterval>();

        /// <summary>Minutes of weekly rest spans inside from..to.</summary>
        public double RestBetween(DateTime from, DateTime to)
        {
            double sum = 0d;
            foreach (WeekInterval item in WeekIntervals)
            {
                DateTime s = item.From > from ? item.From : from;
                DateTime e = item.To < to ? item.To : to;
                if (e > s)
                {
                    sum += (e - s).TotalMinutes;
                }
            }
            return sum;
        }
    }

    /// <summary>
    /// The term by which owed rest must be made up, per job code; unless set, the end of the third
    /// week after it is owed.
    /// </summary>
    public class Deadlines
    {
        public Dictionary<String, TimeSpan> Terms { get; } = new Dictionary<String, TimeSpan>();

        public DateTime Due(String code, DateTime from)
        {
            return Terms.TryGetValue(code, out TimeSpan term) ? from + term : from.AddDays(21d);
        }
    }
}
