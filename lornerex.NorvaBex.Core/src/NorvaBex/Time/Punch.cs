/*
 * A named timestamp owned by a PunchList. The list's Refresh sets the previous/next links, and
 * End, Duration, Next and Previous read them through the list so they are rebuilt after changes.
 * CompareTo orders punches by Time, which is the order the list's Sort uses.
 */
namespace NorvaBex.Time;
internal class Punch : IComparable
{
    protected PunchList owner;
    /// <summary>
    /// Only PunchList.Refresh writes these links; they are meant to be read through GetPrevious and
    /// GetNext.
    /// </summary>
    internal Punch? previous;
    internal Punch? next;
    public DateTime Time
    {
        get { return time; }
        // Marks the owner dirty so the next lookup re-sorts. The constructor writes the field
        // directly and does not mark the owner dirty.
        set
        {
            time = value;
            owner.isDirty = true;
        }
    }
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    DateTime time = DateTime.MinValue;
    string name = string.Empty;

    /// <summary>
    /// Does not add itself to the owner. The caller adds it through AddPunch, which marks the list
    /// dirty.
    /// </summary>
    public Punch(PunchList view, DateTime time, string name)
    {
        owner = view;
        this.time = time;
        this.name = name;
    }

    public override string ToString()
    {
        return time.ToString() + UtlDB.ss_separator + name;
    }

    /// <summary>
    /// The next punch's time, or this punch's own time for the last punch, which therefore has zero
    /// length.
    /// </summary>
    public DateTime End
    {
        get
        {
            Punch? nextPunch = owner.GetNext(this);
            if (nextPunch != null)
                return nextPunch.time;
            else
                return time;
        }
    }

    public TimeSpan Duration
    {
        get
        {
            Punch? nextPunch = owner.GetNext(this);
            if (nextPunch != null)
                return nextPunch.time.Subtract(time);
            else
                return new TimeSpan();
        }
    }

    /// <summary>
    /// Convert.ToInt32 rounds to the nearest whole minute, with ties going to even.
    /// </summary>
    public int DurationMinutes
    {
        get { return Convert.ToInt32(Math.Abs(Duration.TotalMinutes)); }
    }

    /// <summary>
    /// Clips [from, to) to [Time, next later punch). It uses FindAfter rather than the next link,
    /// so a punch with the same time does not end the range, and the last punch runs to `to`.
    /// Example: a punch at 08:00 with the next at 12:00, queried for 11:00–13:00, gives 60.
    /// </summary>
    public int OverlapMinutes(DateTime from, DateTime to)
    {
        Punch? nextPunch = owner.FindAfter(time, false);
        if (nextPunch != null)
            if (nextPunch.time < to) to = nextPunch.time;

        if (time > from) from = time;
        if (to > from)
            return Convert.ToInt32(to.Subtract(from).TotalMinutes);

        return 0;
    }

    /// <summary>
    /// Same clipping as OverlapMinutes, returned as an unrounded TimeSpan.
    /// </summary>
    public TimeSpan Overlap(DateTime from, DateTime to)
    {
        Punch? nextPunch = owner.FindAfter(time, false);
        if (nextPunch != null)
            if (nextPunch.time < to) to = nextPunch.time;

        if (time > from) from = time;
        if (to > from)
            return to - from;

        return new TimeSpan();
    }

    public Punch? Next
    {
        get { return owner.GetNext(this); }
    }

    public Punch? Previous
    {
        get { return owner.GetPrevious(this); }
    }

    public bool IsLast
    {
        get { return owner.GetNext(this) == null; }
    }

    public bool IsFirst
    {
        get { return owner.GetPrevious(this) == null; }
    }

    /// <summary>
    /// The argument must be a Punch; anything else, including null, throws NullReferenceException.
    /// </summary>
    public int CompareTo(object? obj)
    {
        return (this.Time).CompareTo((obj as Punch)!.time);
    }
}
