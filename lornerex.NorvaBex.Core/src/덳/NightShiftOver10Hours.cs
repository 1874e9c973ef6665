/*
 * Defines a subclass of 돖.NormPdHunViolation that stores the minutes passed to its constructor,
 * adds them to 뎔() as a MinToHMShort parameter, and grades that length in 돛, with 덳() giving the
 * ten-hour night-shift message.
 */
namespace 덳;

class NightShiftOver10Hours : 돖.NormPdHunViolation
{
    /// <summary>
    /// Read only through 돢; because the tests are strict less-than, exactly 630 minutes gives ek.돛
    /// and exactly 660 gives ek.돇.
    /// </summary>
    double length;

    /// <summary>
    /// Returns el.돏, which no other finding in these files uses.
    /// </summary>
    public override el 돎() { return el.돏; }
    public double 돢() { return length; }
    public void 덷(double value) { length = value; }

    public NightShiftOver10Hours() { }
    public NightShiftOver10Hours(DateTime from, DateTime to, double minutes) : this()
    {
        this.덷(from);
        this.돎(to);
        this.덷(minutes);
        this.뎔().Add(lornerex.App.Localization.bbLocParam.MinToHMShort(minutes));
    }

    public override lornerex.App.Localization.bbLoc 덳() { return lornerex.NorvaBex.API.Localization.locMessages.n_PD_HUN_msg_DelkaNocniSmenyPrekracuje10Hodin; }
    /// <summary>
    /// Severity by minutes: under 630 lowest, under 660 middle, 660 or more highest.
    /// </summary>
    public override ek 돛() { return 돢() < 630 ? ek.돎 : 돢() < 660 ? ek.돛 : ek.돇; }
    public override ej 덷() { return global::돛.Finding.ej.덷; }
    public override string 돇() { return d.hb.뎴뎺(); }
    public override string 돖() { return d.hb.돎뎯(); }
}
