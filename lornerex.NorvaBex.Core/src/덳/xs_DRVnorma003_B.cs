/*
 * Declares a reported finding on 뎍 for records not added to the card; it returns ek.돇 and ej.돇 and
 * three d.hb strings, with 뎜() from d.hb.돀뎜().
 */
using d;

using lornerex.App.Localization;

using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.API.SmartCard;

namespace 덳;

[돛.ReportedFinding]
class RecordsNotAddedToCard
    : 덳.뎍
{
    public override lornerex.App.Localization.bbLoc 덳()
        => lornerex.NorvaBex.API.Localization.locMessages.n_AETR_msg_NedoplnilZaznamyNaKartu;

    public override global::돛.Finding.ek 돛()
        => global::돛.Finding.ek.돇;

    public override global::돛.Finding.ej 덷()
        => global::돛.Finding.ej.돇;

    public override string 돇()
        => d.hb.뎴돎();

    public override string 돖()
        => d.hb.뎡뎦();

    public override string 뎜()
        => d.hb.돀뎜();
}
