/*
 * Defines a subclass of 돖.NormPdHunViolation that stores a length in minutes, adds those minutes
 * to 뎔() formatted by MinToHMShort, and lets 돛 pick an ek value from that length, with 덳() giving
 * the 48-hour average message.
 */
using 덳;

namespace 덳;

class AverageWeeklyWorkOver48Hours : 돖.NormPdHunViolation
{
    /// <summary>
    /// Only 돢 reads this field, and 돛 uses 돢, so 3000 minutes gives ek.돛 and exactly 3120 gives
    /// ek.돇.
    /// </summary>
    double length;

    /// <summary>
    /// Returns el.돀, the same value WeeklyWorkOver60Hours returns.
    /// </summary>
    public override el 돎() { return el.돀; }
    public double 돢() { return length; }
    public void 덷(double value) { length = value; }

    public AverageWeeklyWorkOver48Hours() { }
    public AverageWeeklyWorkOver48Hours(DateTime from, DateTime to, double minutes) : this()
    {
        this.덷(from);
        this.돎(to);
        this.덷(minutes);
        this.뎔().Add(lornerex.App.Localization.bbLocParam.MinToHMShort(minutes));
    }

    public override lornerex.App.Localization.bbLoc 덳() { return lornerex.NorvaBex.API.Localization.locMessages.n_PD_HUN_msg_PrumernaPracDobaZa4MesiceViceNez48Hodin; }
    /// <summary>
    /// Severity steps at 2940 and 3120 minutes, i.e. forty-nine and fifty-two hours.
    /// </summary>
    public override ek 돛() { return 돢() < 2940 ? ek.돎 : 돢() < 3120 ? ek.돛 : ek.돇; }
    public override ej 덷() { return global::돛.Finding.ej.덷; }
    public override string 돇() { return d.hb.뎴덹(); }
    public override string 돖() { return d.hb.돢뎉(); }
}
