/*
 * Declares a reported finding on the 뎍 base whose message is the n_AETR_msg_OsadkaNespravnyList
 * text; it returns ek.돛, ej.돇 and three fixed d.hb strings.
 */
namespace 덳;

[돛.ReportedFinding]
internal class CrewWrongRecordSheet
    : 뎍
{
    public override lornerex.App.Localization.bbLoc 덳()
        => lornerex.NorvaBex.API.Localization.locMessages.n_AETR_msg_OsadkaNespravnyList;

    public override 돛.Finding.ek 돛()
        => global::돛.Finding.ek.돛;

    public override 돛.Finding.ej 덷()
        => global::돛.Finding.ej.돇;

    public override string 돇()
        => d.hb.뎴돎();

    public override string 돖()
        => d.hb.뎡뎦();
    
    public override string 뎜()
        => d.hb.돀덳();
}
