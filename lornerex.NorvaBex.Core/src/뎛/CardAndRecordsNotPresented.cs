/*
 * Declares three reported findings on 덳.뎍 for cards and records that were not presented. Each one
 * returns ek.돇 and ej.돇 and differs only in its message key and d.hb strings.
 */
namespace 뎛;

/// <summary>
/// This finding's second string comes from d.hb.돢돊(), and its 뎜() comes from d.hb.돀뎜(), like
/// RecordsNotAddedToCard.
/// </summary>
[돛.ReportedFinding]
class DriverCardNotPresented
    : 덳.뎍
{
    public override lornerex.App.Localization.bbLoc 덳()
        => lornerex.NorvaBex.API.Localization.locMessages.n_AETR_msg_NepredlozenaKartaRidiceDigi;

    public override global::돛.Finding.ek 돛()
        => global::돛.Finding.ek.돇;

    public override global::돛.Finding.ej 덷()
        => global::돛.Finding.ej.돇;

    public override string 돇()
        => d.hb.뎴돎();

    public override string 돖()
        => d.hb.돢돊();

    public override string 뎜()
        => d.hb.돀뎜();
}

/// <summary>
/// This is the only finding here that does not override 뎜(); both of its strings come from hb.뎚돟()
/// and hb.돏().
/// </summary>
[돛.ReportedFinding]
class EquipmentUseNotEnsured
    : 덳.뎍
{
    public override lornerex.App.Localization.bbLoc 덳()
        => lornerex.NorvaBex.API.Localization.locMessages.n_AETR_msg_RidicNezajistilFungovaniAPouziti;

    public override global::돛.Finding.ek 돛()
        => global::돛.Finding.ek.돇;

    public override global::돛.Finding.ej 덷()
        => global::돛.Finding.ej.돇;

    public override string 돇()
        => d.hb.뎚돟();

    public override string 돖()
        => d.hb.돏();
}

/// <summary>
/// Its strings match those of RequiredRecordsNotPresented's neighbours in the 덳 files that use 뎴뎔,
/// 뎡뎦 and 뎓덷.
/// </summary>
[돛.ReportedFinding]
class RequiredRecordsNotPresented
    : 덳.뎍
{
    public override lornerex.App.Localization.bbLoc 덳()
        => lornerex.NorvaBex.API.Localization.locMessages.n_AETR_msg_DopravceNepredlozilPozadovaneZaznamy;

    public override global::돛.Finding.ek 돛()
        => global::돛.Finding.ek.돇;

    public override global::돛.Finding.ej 덷()
        => global::돛.Finding.ej.돇;

    public override string 돇()
        => d.hb.뎴뎔();

    public override string 돖()
        => d.hb.뎡뎦();

    public override string 뎜()
        => d.hb.뎓덷();
}
