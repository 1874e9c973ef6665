/*
 * Groups CheckInView lists by name. AddInterval creates a view the first time a name is used, and
 * totals for an unknown name come back as zero.
 */
using NorvaBex.Views;
namespace NorvaBex.Time;
internal class CheckInViewList : List<CheckInView>
{
    /// <summary>
    /// Linear search using ordinal string equality. Returns the first match, or null.
    /// </summary>
    public CheckInView? FindByName(string name)
    {
        foreach (var item in this)
        {
            if (item.Name == name)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Creates and appends a new view when the name is not found, then adds the interval to it.
    /// </summary>
    public void AddInterval(string name, DateTime whenIn, DateTime whenOut)
    {
        var view = this.FindByName(name);

        if (view == null)
        {
            view = new CheckInView();
            view.Name = name;
            Add(view);
        }
        view.AddInterval(whenIn, whenOut);
    }

    /// <summary>
    /// An unknown name returns a zero TimeSpan instead of null.
    /// </summary>
    public TimeSpan GetTotal(string name, DateTime fromDate, DateTime toDate)
    {
        var view = this.FindByName(name);
        if (view == null)
            return new TimeSpan();

        return view.GetTotal(fromDate, toDate);
    }

    /// <summary>
    /// Exactly like GetTotal(String name, DateTime fromDate, DateTime toDate) but fromDate and toDate are converted to utc dates first
    /// </summary>
    public TimeSpan GetTotalUtc(string name, DateTime fromDate, DateTime toDate)
    {
        // ToUniversalTime treats a DateTime of Unspecified kind as local time.
        return GetTotal(name, fromDate.ToUniversalTime(), toDate.ToUniversalTime());
    }
}
