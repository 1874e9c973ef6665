/*
 * Sets up the Czech PD norm on Norm589MhdPd, overriding only two strings and adding a static
 * version text built from hb values.
 */
using d;

using lornerex.NorvaBex.API.Tacho;

using 덳;

using 돛;


namespace 덳;

class NormCz13Pd
    : 돖.Norm589MhdPd
{
    public override string 돇()
        => hb.뎴뎽();

    public override string 뎜()
        => lornerex.NorvaBex.API.Localization.locMessages.n_CZ13_PD_norma;

    public static lornerex.App.bbVersionText 덷 = new(hb.뎴돬(), hb.돒돣(), hb.뎴델(), lornerex.App.Localization.bbLocalizationPriority.k_priorita_uplna, hb.뎴뎳());
}
