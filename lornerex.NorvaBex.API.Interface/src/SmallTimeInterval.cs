/*
 * A begin and end pair of SmallTime values, treated as empty whenever begin is not before end.
 */
namespace lornerex.NorvaBex.API.Interface;

using System;

public class SmallTimeInterval
{
    public SmallTime TimeBegin { get; set; }
    public SmallTime TimeEnd { get; set; }

    public SmallTimeInterval(SmallTime timeBegin, SmallTime timeEnd)
    {
        TimeBegin = timeBegin;
        TimeEnd = timeEnd;
    }

    public bool IsEmpty => TimeBegin >= TimeEnd;


    public override string ToString()
    {
        return $"{TimeBegin} – {TimeEnd}";
    }

    /// <summary>
    /// Empty intervals report 0. Otherwise it counts whole minutes between begin and end, so 10:00
    /// to 11:30 gives 90.
    /// </summary>
    public int MinuteLength
    {
        get
        {
            if (IsEmpty)
            {
                return 0;
            }

            DateTime begin = TimeBegin;
            DateTime end = TimeEnd;
            if (end < begin)
                return 0;

            return (int)(end - begin).TotalMinutes;
        }
    }

    /// <summary>
    /// SmallTime is a value type, so the copy's times change independently of the original.
    /// </summary>
    public SmallTimeInterval Clone()
    {
        return new SmallTimeInterval(TimeBegin, TimeEnd);
    }
}
