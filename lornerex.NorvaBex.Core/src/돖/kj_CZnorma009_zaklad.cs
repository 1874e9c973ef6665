/*
 * Gives every Cz13 finding the CZ13 norm name key and the same hb.돔돪() string that NormCz13.돇()
 * returns.
 */
using d;

namespace 돖;

abstract class Cz13NormFinding
    : 돛.Finding
{
    public override string 뎛()
        => lornerex.NorvaBex.API.Localization.locMessages.n_CZ13_norma;

    public override string 돏()
        => hb.돔돪();

    protected Cz13NormFinding() { }
}
