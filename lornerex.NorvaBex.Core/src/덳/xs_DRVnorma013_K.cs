/*
 * Declares a reported finding on 뎍 for unauthorized card use; unlike its neighbours, it returns
 * ek.돖 from 돛(), paired with ej.돇.
 */
using d;

using lornerex.NorvaBex.API.SmartCard;
using lornerex.NorvaBex.API.Tacho;

namespace 덳;

[돛.ReportedFinding]
class UnauthorizedCardUse
    : 덳.뎍
{
    public override lornerex.App.Localization.bbLoc 덳()
        => lornerex.NorvaBex.API.Localization.locMessages.n_AETR_msg_NeopravnenePouzitiKarty;

    public override global::돛.Finding.ek 돛()
        => global::돛.Finding.ek.돖;

    public override global::돛.Finding.ej 덷()
        => global::돛.Finding.ej.돇;

    public override string 돇()
        => d.hb.뎴뎔();

    public override string 돖()
        => d.hb.돢뎉();

    public override string 뎜()
        => d.hb.뎓덷();
}
