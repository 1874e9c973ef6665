/*
 * Defines a subclass of 돖.NormPdHunViolation that keeps the minutes given to its constructor, adds
 * them to 뎔() as a MinToHMShort parameter, and grades them in 돛; apart from the message in 덳() it
 * matches MissingBreakShiftUnder9Hours.
 */
namespace 덳;

class MissingBreakShiftOver9Hours : 돖.NormPdHunViolation
{
    /// <summary>
    /// Read only through 돢; 400 minutes gives ek.돛, and exactly 390 gives ek.돛 as well, because the
    /// test is a strict less-than.
    /// </summary>
    double length;

    /// <summary>
    /// Returns el.뎜, shared with the under-nine-hours break finding.
    /// </summary>
    public override el 돎() { return el.뎜; }
    public double 돢() { return length; }
    public void 덷(double value) { length = value; }

    public MissingBreakShiftOver9Hours() { }
    public MissingBreakShiftOver9Hours(DateTime from, DateTime to, double minutes) : this()
    {
        this.덷(from);
        this.돎(to);
        this.덷(minutes);
        this.뎔().Add(lornerex.App.Localization.bbLocParam.MinToHMShort(minutes));
    }

    public override lornerex.App.Localization.bbLoc 덳() { return lornerex.NorvaBex.API.Localization.locMessages.n_PD_HUN_msg_NeposkytnutiPrestavkyVPraciSmena9Hodin; }
    /// <summary>
    /// Severity steps at 390 and 420 minutes of work without the required break.
    /// </summary>
    public override ek 돛() { return 돢() < 390 ? ek.돎 : 돢() < 420 ? ek.돛 : ek.돇; }
    public override ej 덷() { return global::돛.Finding.ej.덷; }
    public override string 돇() { return d.hb.뎴독(); }
    public override string 돖() { return d.hb.돎뎯(); }
}
