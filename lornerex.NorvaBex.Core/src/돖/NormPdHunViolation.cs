/*
 * Gives every finding of this norm a fixed localized message and 돏() string.
 */
using 덳;

namespace 돖;

abstract class NormPdHunViolation : 돛.Finding
{
    public override string 뎛() { return (string)lornerex.NorvaBex.API.Localization.locMessages.n_PD_HUN_normaZakonikPrace; }
    public override string 돏() { return d.hb.돔돑(); }
}
