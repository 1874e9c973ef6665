/*
 * Declares a reported finding on 뎍 for unauthorized card removal; it returns ek.돇 and ej.돇 and
 * takes its three strings from d.hb.
 */
using lornerex.NorvaBex.API.SmartCard;

using d;


namespace 덳;

[돛.ReportedFinding]
class UnauthorizedCardRemoval
    : 덳.뎍
{
    public override lornerex.App.Localization.bbLoc 덳()
        => lornerex.NorvaBex.API.Localization.locMessages.n_AETR_msg_NeopravneneVyjmutiKarty;

    public override global::돛.Finding.ek 돛()
        => global::돛.Finding.ek.돇;

    public override global::돛.Finding.ej 덷()
        => global::돛.Finding.ej.돇;

    public override string 돇()
        => d.hb.뎴돎();

    public override string 돖()
        => d.hb.뎡뎦();

    public override string 뎜()
        => d.hb.뎓덷();
}
