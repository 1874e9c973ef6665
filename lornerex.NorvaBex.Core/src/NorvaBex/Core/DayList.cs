/*
 * A list of days kept in list order, with neighbour lookup and date filters. GetNext and
 * GetPrevious throw the not-found message for a day that is not in the list, and return null at
 * either end.
 */
namespace NorvaBex.Core;

internal class DayList : List<Day>
{
    public Day? GetNext(Day day)
    {
        var index = IndexOf(day);
        if (index == -1)
            throw new Exception(UtlDB.ss_tagdate_notfound);

        if (index < Count - 1)
            return this[index + 1];

        return null;
    }

    public Day? GetPrevious(Day day)
    {
        var index = IndexOf(day);
        if (index == -1)
            throw new Exception(UtlDB.ss_tagdate_notfound);

        if (index > 0)
            return this[index - 1];

        return null;
    }

    public Day? LastDay
    {
        get
        {
            if (Count > 0)
                return this[Count - 1];
            else
                return null;
        }
    }

    /// <summary>
    /// Scans in order and returns the first day whose Date..End includes the date, with both ends
    /// inclusive. A date equal to one day's End and the next day's Date therefore returns the
    /// earlier day.
    /// </summary>
    public Day? FindContaining(DateTime date)
    {
        foreach (var current in this)
            if (date >= current.Date & date <= current.End)
                return current;
        return null;
    }

    /// <summary>
    /// Filters on Date over the half-open range [from, to).
    /// </summary>
    public Day[] GetStartingBetween(DateTime from, DateTime to)
    {
        var res = new List<Day>();
        foreach (var current in this)
            if (current.Date >= from & current.Date < to)
                res.Add(current);
        return res.ToArray();
    }

    /// <summary>
    /// Filters on FirstStepStart over [from, to). A day with no steps is tested by its End.
    /// </summary>
    public Day[] GetFirstStepBetween(DateTime from, DateTime to)
    {
        var res = new List<Day>();
        foreach (var current in this)
            if (current.FirstStepStart >= from & current.FirstStepStart < to)
                res.Add(current);
        return res.ToArray();
    }
}
