using System;
using System.Collections.Generic;
using lornerex.NorvaBex.Core.Model.Work;

namespace lornerex.NorvaBex.Core.Model
{
    /// <summary>A stretch of time with a start and an end.</summary>
    public interface ISpan
    {
        DateTime Start { get; }
        DateTime End { get; }
    }

    /// <summary>One record of the activity sequence a legal plug-in evaluates.</summary>
    public interface ITacho
    {
    }

    /// <summary>One activity: its name, its time and its neighbours in the sequence.</summary>
    public class Tacho : ITacho, ISpan
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public DateTime Origin { get; set; }
        public String Name { get; set; }
        public bool IsRest { get; set; }
        public ITacho Next { get; set; }
        public ITacho Previous { get; set; }

        public double Duration => (End - Start).TotalMinutes;

        public Tacho() { }

        public Tacho(DateTime start, DateTime end, String name, bool isRest)
        {
            Start = start;
            End = end;
            Origin = start;
            Name = name;
            IsRest = isRest;
        }
    }

    /// <summary>
    /// The activities of one roster in time order. Add appends a change point whose end is set by
    /// Finish from the start of the next one.
    /// </summary>
    public class ActivityList : ISpan
    {
        public List<Tacho> Items { get; } = new List<Tacho>();

        DateTime ISpan.Start => Items.Count == 0 ? DateTime.MinValue : Items[0].Start;
        DateTime ISpan.End => Items.Count == 0 ? DateTime.MinValue : Items[Items.Count - 1].End;

        public void Clear() => Items.Clear();

        public void Add(DateTime start, DateTime origin, String name, bool isRest)
        {
            Items.Add(new Tacho(start, DateTime.MinValue, name, isRest) { Origin = origin });
        }

        public void Add(Tacho item)
        {
            Items.Add(new Tacho(item.Start, item.End, item.Name, item.IsRest) { Origin = item.Origin });
        }

        /// <summary>
        /// Sorts the change points, gives each open one the start of the next as its end, merges
        /// neighbours of one name when asked, and links the sequence.
        /// </summary>
        public void Finish(bool merge)
        {
            Items.Sort((a, b) => a.Start.CompareTo(b.Start));
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].End < Items[i].Start)
                {
                    Items[i].End = i + 1 < Items.Count ? Items[i + 1].Start : Items[i].Start;
                }
            }
            if (merge)
            {
                for (int i = Items.Count - 1; i > 0; i--)
                {
                    if (Items[i - 1].Name == Items[i].Name && Items[i - 1].End >= Items[i].Start)
                    {
                        if (Items[i].End > Items[i - 1].End)
                        {
                            Items[i - 1].End = Items[i].End;
                        }
                        Items.RemoveAt(i);
                    }
                }
            }
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].Previous = i > 0 ? Items[i - 1] : null;
                Items[i].Next = i + 1 < Items.Count ? Items[i + 1] : null;
            }
        }

        /// <summary>
        /// Minutes of the named activities inside from..to. The separator names the activity that
        /// splits the sequence into blocks; it is never counted.
        /// </summary>
        public double Sum(DateTime from, DateTime to, String[] names, String separator)
        {
            double sum = 0d;
            foreach (Tacho item in Items)
            {
                if (item.Name == separator || Array.IndexOf(names, item.Name) < 0)
                {
                    continue;
                }
                DateTime s = item.Start > from ? item.Start : from;
                DateTime e = item.End < to ? item.End : to;
                if (e > s)
                {
                    sum += (e - s).TotalMinutes;
                }
            }
            return sum;
        }

        public double Sum(IntervalList intervals, String[] names, String separator)
        {
            double sum = 0d;
            foreach (Duty duty in intervals.Items)
            {
                sum += Sum(duty.From, duty.To, names, separator);
            }
            return sum;
        }
    }
}
