/*
 * Report entry for damaged record sheets; every member returns a constant, so all instances report
 * the same values.
 */
using d;

using lornerex.NorvaBex.API.SmartCard;


namespace 덳;

/// <summary>
/// Report entry for using damaged record sheets.
/// </summary>
[돛.ReportedFinding]
class DamagedRecordSheetsUsed
    : 덳.뎍
{
    public override lornerex.App.Localization.bbLoc 덳()
        => lornerex.NorvaBex.API.Localization.locMessages.n_AETR_msg_PouzitiPoskozenychZaznamovychListu;

    /// <summary>
    /// Same value DrivingBreakNotKept returns for 360 or more driving minutes.
    /// </summary>
    public override global::돛.Finding.ek 돛()
        => global::돛.Finding.ek.돇;

    public override global::돛.Finding.ej 덷()
        => global::돛.Finding.ej.돇;

    public override string 돇()
        => d.hb.뎴돎();

    public override string 돖()
        => d.hb.돎뎯();
}
