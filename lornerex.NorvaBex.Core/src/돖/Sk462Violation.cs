/*
 * Abstract finding base that gives each subclass the same localized label that Sk462Norm returns.
 */
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using 돛;

namespace 돖;

internal abstract class Sk462Violation : Finding
{
    public override string 뎛()
    {
        return (string)locMessages.n_462SK_norma;
    }

    public override string 돏()
    {
        return d.hb.돒뎥();
    }
}
