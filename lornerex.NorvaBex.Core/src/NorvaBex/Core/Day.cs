/*
 * Holds one evaluated day: its window from Date to End, a set of minute totals that callers fill
 * in, and the step runs passed to SetSteps. FirstStepStart, WorkSegment, RemainingMinutes and
 * BreakThreshold are worked out from those steps, and most of them fall back to End when there are
 * none. CalculateBreak reads the owner's change points for the day and stores 0, 60 or 120 break
 * minutes. Next, Previous, IsFirst and IsLast find this instance in the owner's day list, so the
 * day must already be in that list; Next and Previous throw if it is not.
 */
using NorvaBex.Time;
using NorvaBex.Views;
using 독 = 돛.EvaluationData;
using EntryRunList = 돎.EntryRunList;
using EntryRun = 돎.EntryRun;
using LogEntry = 돎.LogEntry;
using ChangePoint = 돎.ChangePoint;
using 뎶 = 돖.ActivityEntry;
using 덲 = 돖.EvaluationRest;
using Span = 돎.Span;
namespace NorvaBex.Core;
internal class Day
{
    DateTime date = DateTime.MinValue;
    public DateTime Date
    {
        get { return date; }
        set { date = value; }
    }
    DateTime end = DateTime.MinValue;
    public DateTime End
    {
        get { return end; }
        set { end = value; }
    }
    /// <summary>
    /// The last day in the owner's list always ends 24 hours after Date, whatever End holds. Every
    /// other day uses End.
    /// </summary>
    public DateTime EffectiveEnd
    {
        get { if (this.IsLast == true) return date.AddHours(24); else return end; }
    }
    /// <summary>
    /// Gives access to the day list used for navigation and to the data queried by GetMinutes and
    /// CalculateBreak. It is assigned only in the constructor.
    /// </summary>
    private 독 owner;
    bool processed;
    public bool IsProcessed
    {
        get { return processed; }
        set { processed = value; }
    }
    bool holiday;
    public bool IsHoliday
    {
        get { return holiday; }
        set { holiday = value; }
    }
    public bool IsAbsent
    {
        get { return absent; }
        set { absent = value; }
    }
    bool absent;
    public bool IsManual
    {
        get { return manual; }
        set { manual = value; }
    }
    bool manual;
    public double PlannedMinutes
    {
        get { return planned; }
        set { planned = value; }
    }
    double planned;
    public double WorkedMinutes
    {
        get { return worked; }
        set { worked = value; }
    }
    double worked;
    public double OvertimeMinutes
    {
        get { return overtime; }
        set { overtime = value; }
    }
    double overtime;
    public double AdjustedMinutes
    {
        get { return adjusted; }
        set { adjusted = value; }
    }
    double adjusted;
    /// <summary>
    /// Minutes from Date to the start of the first step. For example, Date 06:00 with a first step
    /// at 07:30 gives 90. With no steps it measures up to End instead.
    /// </summary>
    public double StartOffsetMinutes
    {
        get { return ((this.FirstStepStart - this.Date).TotalMinutes); }
    }
    public double NightMinutes
    {
        get { return night; }
        set { night = value; }
    }
    double night;
    public double HolidayMinutes
    {
        get { return holidayMinutes; }
        set { holidayMinutes = value; }
    }
    double holidayMinutes;
    public double SickMinutes
    {
        get { return sick; }
        set { sick = value; }
    }
    double sick;
    public double VacationMinutes
    {
        get { return vacation; }
        set { vacation = value; }
    }
    double vacation;
    public double BreakMinutes
    {
        get { return breakMinutes; }
        set { breakMinutes = value; }
    }
    double breakMinutes;
    public double CorrectionMinutes
    {
        get { return correction; }
        set { correction = value; }
    }
    double correction;
    /// <summary>
    /// Resets BreakMinutes to 0 first, so a day outside every timeframe, or one with no short
    /// punch, keeps 0. When BreakThreshold is 0 or less it is treated as 2700 (45*60). A threshold
    /// below 2700 always gives 60. Otherwise the result is 120 if a qualifying check-in falls 120
    /// to 60 minutes before the short punch, and 60 if none does. Example: a short punch at 14:00
    /// with a check-in at 12:30 falls inside 12:00–13:00, which gives 120.
    /// </summary>
    public void CalculateBreak()
    {
        this.BreakMinutes = 0d;
        if (this.IsInTimeframe == false)
            return;
        var thresh = this.BreakThreshold;
        if (thresh <= 0d)
            thresh = 45d * 60d;

        var changeset = owner.돎().돎(this.Date, End);
        뎶? shortpunch = null;
        // The loop does not stop at the first match, so when there are several short punches the
        // last one in the changeset is used.
        foreach (뎶 current in changeset)
            if (((ChangePoint)current).돎() == UtlDB.ss_btn_shortpunch)
                shortpunch = current;

        if (shortpunch == null)
            return;

        var today = ((ChangePoint)shortpunch).돛();
        var fromtimesegment = today.AddMinutes(-120);
        var tilltimesegment = today.AddMinutes(-60);
        var fromcompare = false;
        foreach (뎶 current in changeset)
        {
            if (((ChangePoint)current).돎() != UtlDB.ss_btn_checkin)
                continue;
            // Check-ins whose 돖() value is below 30 are ignored for the window test.
            if (((ChangePoint)current).돖() < 30)
                continue;

            var dur = ((ChangePoint)current).돛();

            // Both window bounds are inclusive.
            if (dur >= fromtimesegment & dur <= tilltimesegment)
            {
                fromcompare = true;
                break;
            }
        }
        // The threshold test runs before the window result is looked at, so a low threshold gives
        // 60 even when a check-in matched.
        if (thresh < 45d * 60d)
        {
            this.BreakMinutes = 60d;
            return;
        }
        if (fromcompare == true)
        {
            this.BreakMinutes = 120d;
            return;
        }
        this.BreakMinutes = 60d;
    }

    EntryRunList steps = new EntryRunList();
    public EntryRunList Steps
    {
        get { return steps; }
    }

    /// <summary>
    /// Spans from the first step start to End. With no steps both ends are End.
    /// </summary>
    public Span WorkSegment
    {
        get { return new Span(this.FirstStepStart, End); }
    }
    public Span LastSegment
    {
        get { return new Span(this.LastStepStart, End); }
    }
    /// <summary>
    /// Reads its value from the same last element of the steps that LastStepStart uses. Returns 0
    /// only when steps is null.
    /// </summary>
    public double BreakThreshold
    {
        get
        {
            if (steps == null)
                return 0;

            return steps.뎜().돎();
        }
    }
    /// <summary>
    /// Minutes from the first step start to End. This is 0 when there are no steps.
    /// </summary>
    public double RemainingMinutes
    {
        get { return (End - this.FirstStepStart).TotalMinutes; }
    }
    /// <summary>
    /// Returns true as soon as WorkSegment passes the check against any of the owner's timeframes
    /// (chn, cho). It returns false when the owner lists none.
    /// </summary>
    public bool IsInTimeframe
    {
        get
        {
            var thistimesegment = this.WorkSegment;
            foreach (덲 timeframe in owner.돏().덷())
                if (thistimesegment.덷(timeframe.chn, timeframe.cho))
                    return true;

            return false;
        }
    }
    /// <summary>
    /// Asks the owner for the total for the given names over Date to End.
    /// </summary>
    public double GetMinutes(string[] names)
    {
        return owner.돎().덷(this.Date, End, names, UtlDB.ss_workingsegment_f);
    }

    /// <summary>
    /// The window is Date to Date+24h, cut short at the next day's Date when that comes first.
    /// Example: Date 22:00 with the next day starting 10 hours later ends the window at that start.
    /// </summary>
    public double GetMinutes24(string[] names)
    {
        var nextdate = this.Date.AddHours(24);
        if (this.Next != null)
            if (this.Next.Date < nextdate)
                nextdate = this.Next.Date;

        return owner.돎().덷(this.Date, nextdate, names, UtlDB.ss_workingsegment_f);
    }

    /// <summary>
    /// Same cut-off rule as GetMinutes24, with a 25-hour cap.
    /// </summary>
    public double GetMinutes25(string[] names)
    {
        var nextdate = this.Date.AddHours(25);
        if (this.Next != null)
            if (this.Next.Date < nextdate)
                nextdate = this.Next.Date;

        return owner.돎().덷(this.Date, nextdate, names, UtlDB.ss_workingsegment_f);
    }

    /// <summary>
    /// Same cut-off rule as GetMinutes24, with a 30-hour cap.
    /// </summary>
    public double GetMinutes30(string[] names)
    {
        var nextdate = this.Date.AddHours(30);
        if (this.Next != null)
            if (this.Next.Date < nextdate)
                nextdate = this.Next.Date;

        return owner.돎().덷(this.Date, nextdate, names, UtlDB.ss_workingsegment_f);
    }

    /// <summary>
    /// Worked time counts check-in, check-out, out and short punch entries over Date to End.
    /// </summary>
    public double GetWorkedMinutes()
    {
        return this.GetMinutes(new string[] { UtlDB.ss_btn_checkin, UtlDB.ss_btn_checkout, UtlDB.ss_btn_out, UtlDB.ss_btn_shortpunch });
    }
    /// <summary>
    /// Returns End when steps is null or when 뎡() gives null; otherwise it returns the 돛() value of
    /// that first element.
    /// </summary>
    public DateTime FirstStepStart
    {
        get
        {
            if (steps == null)
                return End;

            var firstrange = steps.뎡();
            if (steps.뎡() == null)
                return End;

            return firstrange.돛();
        }
    }
    /// <summary>
    /// Uses the same fallback to End as FirstStepStart, applied to the 뎜() element.
    /// </summary>
    public DateTime LastStepStart
    {
        get
        {
            if (steps == null)
                return End;

            var lastrange = steps.뎜();
            if (lastrange == null)
                return End;

            return lastrange.돛();
        }
    }
    /// <summary>
    /// Compares this day's index with the last index of the owner's list. Unlike Next, it never
    /// throws.
    /// </summary>
    public bool HasNext
    {
        get
        {
            var currindex = owner.덳().IndexOf(this as 돛.EvaluationDay);
            return currindex < owner.덳().Count - 1;
        }
    }

    /// <summary>
    /// Throws with the not-found message when this day is missing from the owner's list, and
    /// returns null for the last day.
    /// </summary>
    public Day? Next
    {
        get
        {
            var currindex = owner.덳().IndexOf(this as 돛.EvaluationDay);
            if (currindex == -1)
                throw new Exception(UtlDB.ss_tagdate_notfound);

            if (currindex + 1 < owner.덳().Count)
                return owner.덳()[currindex + 1];

            return null;
        }
    }
    /// <summary>
    /// Throws with the not-found message when this day is missing from the owner's list, and
    /// returns null for the first day.
    /// </summary>
    public Day? Previous
    {
        get
        {
            var currindex = owner.덳().IndexOf(this as 돛.EvaluationDay);
            if (currindex == -1)
                throw new Exception(UtlDB.ss_tagdate_notfound);

            if (currindex > 0)
                return owner.덳()[currindex - 1];

            return null;
        }
    }
    /// <summary>
    /// Compares references with the last list element, and is false for an empty list. EffectiveEnd
    /// depends on it.
    /// </summary>
    public bool IsLast
    {
        get
        {
            return owner.덳().Count > 0 && (object)owner.덳()[owner.덳().Count - 1] == (object)this;
        }
    }
    public bool IsFirst
    {
        get
        {
            return owner.덳().Count > 0 && (object)owner.덳()[0] == (object)this;
        }
    }
    /// <summary>
    /// Before the new set is stored, each log entry of each run has its change point's 덷 called
    /// with the working-segment value. PlannedMinutes is overwritten only when aSet.돛() is true;
    /// otherwise it keeps its earlier value.
    /// </summary>
    public void SetSteps(EntryRunList aSet)
    {
        foreach (EntryRun tr in aSet.덷())
            foreach (LogEntry ss in tr.chj)
                ((ChangePoint)ss.덷).덷(UtlDB.ss_workingsegment_f);

        steps = aSet;
        if (aSet.돛() == true)
            this.PlannedMinutes = aSet.뎙().돎();
    }
    /// <summary>
    /// End stays DateTime.MinValue until it is set.
    /// </summary>
    public Day(독 tm, DateTime date)
    {
        owner = tm;
        this.Date = date;
    }

    /// <summary>
    /// Copies the dates, the holiday and absent flags, and the overtime, adjusted, night, holiday,
    /// sick, vacation and correction minutes. It does not copy steps, processed, manual, planned,
    /// worked or break minutes.
    /// </summary>
    public void CopyFrom(Day day)
    {
        this.Date = day.Date;
        this.End = day.End;
        this.IsHoliday = day.IsHoliday;
        this.IsAbsent = day.IsAbsent;
        this.OvertimeMinutes = day.OvertimeMinutes;
        this.AdjustedMinutes = day.AdjustedMinutes;
        this.NightMinutes = day.NightMinutes;
        this.HolidayMinutes = day.HolidayMinutes;
        this.SickMinutes = day.SickMinutes;
        this.VacationMinutes = day.VacationMinutes;
        this.CorrectionMinutes = day.CorrectionMinutes;
    }

    /// <summary>
    /// The clone is bound to the given owner, not this one, and starts with an empty steps list.
    /// </summary>
    public Day Clone(독 tm)
    {
        var res = new Day(tm, this.Date);
        res.CopyFrom(this);
        return res;
    }
}
