/*
 * Holds the finding that NormCz13's break check reports. It keeps two minute values, adds the
 * first to the message parameters as short hours and minutes, and grades the finding from that
 * same value.
 */
using d;

using lornerex.NorvaBex.API.Tacho;

namespace 덳;

class DrivingBreakNotKept
    : 돖.Cz13NormFinding
{
    public override global::돛.Finding.el 돎()
        => global::돛.Finding.el.돖;

    /// <summary>
    /// Minute value passed to the constructor as minuty; 돛() grades the finding from it.
    /// </summary>
    public double 돢() => doba_minut;
    public void 덷(double value) => doba_minut = value;
    private double doba_minut;

    public double 뎴() => doba_chyb;
    public void 돎(double value) => doba_chyb = value;
    private double doba_chyb;

    public DrivingBreakNotKept() { }

    /// <summary>
    /// Overload resolution splits the calls: the DateTime arguments go to the base's DateTime 덷 and
    /// 돎, and the double arguments go to the setters of this class.
    /// </summary>
    public DrivingBreakNotKept(DateTime latka, DateTime zacatek, double minuty, double chyby)
    {
        this.덷(latka);
        this.돎(zacatek);

        this.덷(minuty);
        this.돎(chyby);

        this.뎔().Add(lornerex.App.Localization.bbLocParam.MinToHMShort(minuty));
    }

    public override lornerex.App.Localization.bbLoc 덳()
        => lornerex.NorvaBex.API.Localization.locMessages.n_CZ13_msg_NedodrzeniPrestavkyVRizeni;

    public override global::돛.Finding.ek 돛()
    {
        // Thresholds are in minutes: below 300 gives ek.돎, 300 to under 360 gives ek.돛, and 360 or
        // more gives ek.돇. For example, 320 gives ek.돛, and an instance built by the parameterless
        // constructor keeps 0, so it gives ek.돎.
        if (this.돢() < 300)
            return global::돛.Finding.ek.돎;
        else if (this.돢() < 360)
            return global::돛.Finding.ek.돛;
        else
            return global::돛.Finding.ek.돇;
    }

    public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

    public override string 뎛()
        => lornerex.NorvaBex.API.Localization.locMessages.law_CZ_Z111_1994;

    public override string 돏()
        => hb.뎴뎛();

    public override string 돇()
        => hb.뎴돏();

    public override string 돖()
        => hb.돢뎉();
}
