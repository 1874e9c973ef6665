/*
 * An abstract list that keeps punches in time order lazily. The *Punch mutators and the Punch.Time
 * setter set isDirty, and Refresh re-sorts and relinks before any lookup that needs order. The
 * inherited List methods do not set the flag. Accumulate cuts a range at punch times and passes
 * each piece, together with the punch in effect at its start, to the subclass's CollectSpan.
 */
using SpanSet = 돎.SpanSet;
using Span = 돎.Span;
namespace NorvaBex.Time;
internal abstract class PunchList : List<Punch>
{
    /// <summary>
    /// Set by the mutators and the Punch.Time setter, and cleared only by Refresh.
    /// </summary>
    internal bool isDirty;

    /// <summary>
    /// Receives the punch in effect at the start of a piece (null before the first punch), the
    /// piece's length, and the context given to Accumulate.
    /// </summary>
    protected abstract void CollectSpan(Punch? punch, TimeSpan span, object? context);

    /// <summary>
    /// Returns DateTime.MinValue for an empty list.
    /// </summary>
    public DateTime FirstTime
    {
        get
        {
            this.Refresh();
            if (Count == 0)
                return DateTime.MinValue;
            else
                return this[0].Time;
        }
    }

    public DateTime LastTime
    {
        get
        {
            this.Refresh();
            if (Count == 0)
                return DateTime.MinValue;
            else
                return this[Count - 1].Time;
        }
    }

    /// <summary>
    /// Sorts with Punch.CompareTo. List.Sort is unstable, so punches with equal times may change
    /// order. It then links neighbours, leaving null at the two ends.
    /// </summary>
    public void Refresh()
    {
        if (isDirty == true)
        {
            Sort();
            for (var t = 0; t < Count; t++)
            {
                var current = this[t];
                if (t > 0)
                    current.previous = this[t - 1];
                else
                    current.previous = null;

                if (t < Count - 1)
                    current.next = this[t + 1];
                else
                    current.next = null;
            }
            isDirty = false;
        }
    }

    /// <summary>
    /// Every mutator only flags the list; sorting waits until the next Refresh.
    /// </summary>
    public void AddPunch(Punch punch)
    {
        Add(punch);
        isDirty = true;
    }

    public void AddPunches(IEnumerable<Punch> punches)
    {
        AddRange(punches);
        isDirty = true;
    }

    public void InsertPunch(int index, Punch punch)
    {
        Insert(index, punch);
        isDirty = true;
    }

    public void InsertPunches(int index, IEnumerable<Punch> punches)
    {
        InsertRange(index, punches);
        isDirty = true;
    }

    public void RemovePunch(Punch item)
    {
        this.Remove(item);
        isDirty = true;
    }

    public void RemovePunchAt(int index)
    {
        RemoveAt(index);
        isDirty = true;
    }

    public void RemovePunches(int index, int count)
    {
        RemoveRange(index, count);
        isDirty = true;
    }

    /// <summary>
    /// Returns the last punch of the list that is less than (includeEqual == false) or less than or equal (includeEqual == true) to a certain date
    /// </summary>
    public Punch? FindBefore(DateTime date, bool includeEqual)
    {
        this.Refresh();
        Punch? result = null;
        for (int t = Count - 1; t >= 0; t--)
        {
            if (includeEqual == true)
            {
                if (this[t].Time <= date)
                {
                    result = this[t];
                    return result;
                }
            }
            else
            {
                if (this[t].Time < date)
                {
                    result = this[t];
                    return result;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the first punch of the list that is greater than (includeEqual == false) or greater than or equal (includeEqual == true) to a certain date
    /// </summary>
    public Punch? FindAfter(DateTime date, bool includeEqual)
    {
        this.Refresh();
        Punch? result = null;
        for (int t = 0; t < Count; t++)
        {
            if (includeEqual == true)
            {
                if (this[t].Time >= date)
                {
                    result = this[t];
                    return result;
                }
            }
            else
            {
                if (this[t].Time > date)
                {
                    result = this[t];
                    return result;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the previous punch of the current punch
    /// </summary>
    public Punch? GetPrevious(Punch punch)
    {
        this.Refresh();
        return punch.previous;
    }

    /// <summary>
    /// Returns the next punch of the current punch
    /// </summary>
    public Punch? GetNext(Punch punch)
    {
        this.Refresh();
        return punch.next;
    }

    /// <summary>
    /// Returns a punch at a certain date or null if not found
    /// </summary>
    public Punch? FindAt(DateTime date)
    {
        // Does not call Refresh. Matches the time exactly and returns the first hit in the current
        // order.
        Punch? result = null;
        for (int t = 0; t < Count; t++)
        {
            if (this[t].Time == date)
            {
                result = this[t];
                return result;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the last punch of the list
    /// </summary>
    public Punch? LastPunch
    {
        get
        {
            this.Refresh();
            if (Count > 0)
                return this[Count - 1];
            else
                return null;
        }
    }

    /// <summary>
    /// Removes punches between two datetimes
    /// </summary>
    public void RemoveBetween(DateTime from, DateTime to)
    {
        // Both bounds are inclusive. The index moves on only when nothing was removed, because a
        // removal shifts the later items down onto t.
        this.Refresh();
        var t = 0;
        while (t < Count)
        {
            var current = this[t];
            if (current.Time >= from && current.Time <= to)
                this.RemovePunch(current);
            else
                t++;
        }
    }

    /// <summary>
    /// Example with in 08:00, out 12:00, in 13:00, out 17:00 and range 10:00–15:00: the tail is in
    /// 13:00 for 2h, the head is in 08:00 for 2h, and the loop adds out 12:00 for 1h. CollectSpan
    /// in CheckInView then totals 4h.
    /// </summary>
    public void Accumulate(DateTime from, DateTime to, object context)
    {
        this.Refresh();
        var beforeIndex = this.FindBefore(to, false);
        // There is no punch before `to`, so the whole range falls before the first punch.
        if (beforeIndex == null)
        {
            this.CollectSpan(null, to - from, context);
            return;
        }
        else if (beforeIndex.Time <= from)
        {
            this.CollectSpan(beforeIndex, to - from, context);
            return;
        }
        this.CollectSpan(beforeIndex, to - beforeIndex.Time, context);
        // Despite their names, firstAfter is the punch in effect at `from` and firstBefore is the
        // first punch after it. The latter always exists here because beforeIndex lies after
        // `from`.
        var firstAfter = this.FindBefore(from, true);
        var firstBefore = this.FindAfter(from, false);
        if (firstAfter == null)
            this.CollectSpan(null, firstBefore!.Time - from, context);
        else
            this.CollectSpan(firstAfter, firstBefore!.Time - from, context);

        var beforeIndex2 = IndexOf(firstBefore);
        var afterIndex2 = IndexOf(beforeIndex);
        // Full durations of the punches between the head and the tail pieces, excluding the punch
        // already used for the tail.
        for (int t = beforeIndex2; t < afterIndex2; t++)
        {
            var current = this[t];
            this.CollectSpan(current, current.Duration, context);
        }
    }

    /// <summary>
    /// Walks back from the last punch before `before`, skips other names, and takes each matching
    /// punch's span clipped at `before`, from the newest back, until `minutes` are covered.
    /// Example: with in 08:00, out 12:00, in 13:00, out 14:30, before 14:00 and 90 minutes, it
    /// yields 13:00–14:00 and then 11:30–12:00. If the punches run out first it covers less; zero
    /// or negative minutes give an empty set.
    /// </summary>
    public SpanSet GetSegmentsBefore(DateTime before, string name, double minutes)
    {
        SpanSet result = new SpanSet();
        var prevPunch = this.FindBefore(before, false);
        while (prevPunch != null && minutes > 0)
        {
            if (prevPunch.Name != name)
                prevPunch = prevPunch.Previous;
            else
            {
                var end = prevPunch.End;
                if (end > before)
                    end = before;
                var totalMins = (end - prevPunch.Time).TotalMinutes;
                if (totalMins >= minutes)
                {
                    result.덷(new Span(end.AddMinutes(-minutes), end));
                    return result;
                }
                result.덷(new Span(end.AddMinutes(-totalMins), end));
                minutes -= totalMins;
                prevPunch = prevPunch.Previous;
            }
        }
        return result;
    }
}
