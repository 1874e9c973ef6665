/*
 * A PunchList of check-in and check-out punches for one name. AddInterval adds a check-in at the
 * start and a check-out at the end, then Normalize removes redundant punches so that overlapping
 * intervals merge. GetTotal runs Accumulate with a private Total and counts only the pieces that
 * start at a check-in.
 */
using NorvaBex.Time;
namespace NorvaBex.Views;
internal class CheckInView : PunchList
{
    string name = string.Empty;
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    /// <summary>
    /// A check-out already at this time is turned into a check-in, which joins back-to-back
    /// intervals; any other existing punch is left as is.
    /// </summary>
    void AddCheckIn(DateTime time)
    {
        var punch = this.FindAt(time);
        if (punch != null)
        {
            if (punch.Name == UtlDB.ss_btn_checkout)
                punch.Name = UtlDB.ss_btn_checkin;

            return;
        }

        punch = new Punch(this, time, UtlDB.ss_btn_checkin);
        this.AddPunch(punch);
    }

    /// <summary>
    /// Any punch already at this time is kept, so an interval ending where another starts keeps
    /// that check-in.
    /// </summary>
    void AddCheckOut(DateTime time)
    {
        var punch = this.FindAt(time);
        if (punch != null)
            return;

        punch = new Punch(this, time, UtlDB.ss_btn_checkout);
        this.AddPunch(punch);
    }

    /// <summary>
    /// Pieces before the first punch and pieces starting at a check-out add nothing. The context
    /// must be a Total.
    /// </summary>
    protected override void CollectSpan(Punch? item, TimeSpan withEnd, object? context)
    {
        if (item == null)
            return;

        var total = context as Total;
        if (item.Name == UtlDB.ss_btn_checkin)
        {
            total!.Value += withEnd;
        }
    }

    /// <summary>
    /// Example: sorted in 08, in 09, out 10, out 12. in 09 is removed because it comes inside an
    /// open interval, and out 10 is removed because a later check-out follows it, leaving in 08 and
    /// out 12.
    /// </summary>
    void Normalize()
    {
        Sort();
        var in_punch = false;
        Punch? lastout_punch = null;
        var punches = new List<Punch>();
        foreach (var current in this)
        {
            if (in_punch == false)
            {
                if (current.Name == UtlDB.ss_btn_checkin)
                {
                    in_punch = true;
                    lastout_punch = null;
                }
                else if (current.Name == UtlDB.ss_btn_checkout)
                {
                    if (lastout_punch != null)
                        punches.Add(lastout_punch);
                    lastout_punch = current;
                }
            }
            else
            {
                if (current.Name == UtlDB.ss_btn_checkin)
                    punches.Add(current);
                else if (current.Name == UtlDB.ss_btn_checkout)
                {
                    in_punch = false;
                    lastout_punch = current;
                }
            }
        }

        // Removals are collected first and applied afterwards, because changing a List while
        // enumerating it throws.
        foreach (var current in punches)
            this.RemovePunch(current);
    }

    public void AddInterval(DateTime whenIn, DateTime whenOut)
    {
        // Empty or reversed intervals are ignored.
        if (whenOut <= whenIn)
            return;

        this.AddCheckIn(whenIn);
        this.AddCheckOut(whenOut);
        this.Normalize();
    }

    public TimeSpan GetTotal(DateTime from, DateTime to)
    {
        var total = new Total();
        this.Accumulate(from, to, total);
        return total.Value;
    }

    /// <summary>
    /// A reference holder, so CollectSpan can add to it through the object context.
    /// </summary>
    class Total
    {
        public TimeSpan Value;
    }
}
