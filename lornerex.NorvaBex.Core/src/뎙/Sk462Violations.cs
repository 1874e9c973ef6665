/*
 * Declares one finding class per offence under the Sk462Violation base. Each class is a fixed set
 * of answers with no fields and no constructor, so every instance reports the same grade, category
 * and texts whatever it was created for. Unlike the minute-based findings, nothing here is graded
 * against thresholds: each class picks its ek value once. Several classes have identical overrides
 * and differ only in their message key, so merging them would change the text a finding shows.
 */
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using 돛;
using 돖;

namespace 뎙;

/// <summary>
/// Each offence class below follows the same shape. 덳 gives the localized message, 돛 gives an ek
/// value that varies per offence, and 덷 gives ej.돇 in every class. 돇 always gives d.hb.돢뎅, and 돖
/// gives either 돎뎯 or 뎡뎦. 뎜 gives a per-offence d.hb text, and several offences share the same one.
/// Every class carries the [ReportedFinding] attribute, so a new offence should copy it as well.
/// </summary>
[ReportedFinding]
internal class UninstalledTachographViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_NeinstalovanyNeaktivovanyTachograf;
    }

    /// <summary>
    /// This is the fixed top grade, the same ek.돇 that the threshold classes return above their
    /// highest limit; nothing in this class can lower it.
    /// </summary>
    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        // ej.돇 differs from the ej.덷 that the directive and regulation findings return.
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        // 뎓덷 is the same text that DirectiveAverageWorkingTimeExceeded returns from its 뎜, and
        // five more classes below return it too.
        return d.hb.뎓덷();
    }
}
/// <summary>
/// Every override except 덳 matches UninstalledTachographViolation, so the two can be told apart
/// only by their message.
/// </summary>
[ReportedFinding]
internal class IncorrectlyRepairedTachographViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_NespravneOpravenyTachograf;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.뎓덷();
    }
}
/// <summary>
/// Middle grade ek.돛, one step below the two tachograph offences above, while 돖 and 뎜 stay the same
/// as theirs.
/// </summary>
[ReportedFinding]
internal class DamagedRecordSheetsViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_PouzitiPoskozenychZaznamovychListu;
    }

    public override ek 돛()
    {
        return ek.돛;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.뎓덷();
    }
}
/// <summary>
/// Identical to DamagedRecordSheetsViolation except for the message key: middle grade, 돎뎯 and 뎓덷.
/// </summary>
[ReportedFinding]
internal class FifteenDaysWithoutCardViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_PatnactDniBezKarty;
    }

    public override ek 돛()
    {
        return ek.돛;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.뎓덷();
    }
}
/// <summary>
/// Graded ek.돛 with 뎓덷, whereas UnreportedTheftViolation further down returns ek.돇 and 뎚뎧, so the
/// two offences are graded independently.
/// </summary>
[ReportedFinding]
internal class UnreportedLossOrTheftViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_NeohlasenaZtrataKradez;
    }

    public override ek 돛()
    {
        return ek.돛;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.뎓덷();
    }
}
/// <summary>
/// First class to return 돀뎜 from 뎜. Three later classes share it and all three sit at the top
/// grade, while this one stays in the middle.
/// </summary>
[ReportedFinding]
internal class DirtyOrDamagedCardViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_PouzitiZnecistenePoskozeneKarty;
    }

    public override ek 돛()
    {
        return ek.돛;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돀뎜();
    }
}
/// <summary>
/// Shares 뎜 with DirtyOrDamagedCardViolation but is graded ek.돇 rather than ek.돛, so the same 뎜
/// text does not imply the same grade.
/// </summary>
[ReportedFinding]
internal class UnauthorizedCardUseViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_NeopravnenePouzitiKarty;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돀뎜();
    }
}
/// <summary>
/// 돀덳 is shared only with ForgeryViolation, which is graded higher and returns 뎡뎦 from 돖 instead of
/// 돎뎯.
/// </summary>
[ReportedFinding]
internal class DriverCardNotPresentedViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_NepredlozenaKartaRidiceDigi;
    }

    public override ek 돛()
    {
        return ek.돛;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돀덳();
    }
}
/// <summary>
/// This is not the same as BreaksViolation further down: this class returns ek.돛 and 돏돊, that one
/// ek.돇 and 돏돍. 돏돊 is shared with HackingViolation.
/// </summary>
[ReportedFinding]
internal class MissingWorkBreakViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_ChybiPrestavkaVPraci;
    }

    public override ek 돛()
    {
        return ek.돛;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돏돊();
    }
}
/// <summary>
/// Top grade, and the only class here that returns 돢뎑 from 뎜.
/// </summary>
[ReportedFinding]
internal class DataDestructionViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_ZniceniNeboZatajeniUlozeniNeboZaznamuUdaju;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돢뎑();
    }
}
/// <summary>
/// Lowest grade ek.돎, one of four classes here with it. 돢돃 is a different member from the 돏돃 used
/// by RecordingEquipmentNotUsedViolation, despite the near name.
/// </summary>
[ReportedFinding]
internal class MissingManualReasonPrintoutViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_ChybiRucneDuvodVytisk;
    }

    public override ek 돛()
    {
        return ek.돎;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돢돃();
    }
}
/// <summary>
/// Middle grade with 돢뎟; the next class matches it in every override except 덳.
/// </summary>
[ReportedFinding]
internal class MissingDutyRosterViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_ChybiRozpisSluzeb;
    }

    public override ek 돛()
    {
        return ek.돛;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돢뎟();
    }
}
/// <summary>
/// The only difference from MissingDutyRosterViolation is the message key, so changing the grade or
/// 뎜 in just one of them makes the pair diverge.
/// </summary>
[ReportedFinding]
internal class MissingDutyRosterUpTo50KmViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_ChybiRozpisSluzebDo50Km;
    }

    public override ek 돛()
    {
        return ek.돛;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돢뎟();
    }
}
/// <summary>
/// Lowest grade, and the only class here that returns 뎚뎨 from 뎜.
/// </summary>
[ReportedFinding]
internal class OffenceRecordNotPresentedViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_NepredlozeniZaznamuOPrestupku;
    }

    public override ek 돛()
    {
        return ek.돎;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.뎚뎨();
    }
}
/// <summary>
/// Middle grade with 돏돡, which no other class here returns.
/// </summary>
[ReportedFinding]
internal class MissingOtherEmployerViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_ChybiJinyZamestnavatel;
    }

    public override ek 돛()
    {
        return ek.돛;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돏돡();
    }
}
/// <summary>
/// Top grade with 돏돍; RestPeriodViolation and BreaksViolation return exactly the same values apart
/// from 덳.
/// </summary>
[ReportedFinding]
internal class DrivingTimeLimitViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_LimitCasuJizdy;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돏돍();
    }
}
/// <summary>
/// Same overrides as DrivingTimeLimitViolation except for the message key.
/// </summary>
[ReportedFinding]
internal class RestPeriodViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_DobaOdpocinku;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돏돍();
    }
}
/// <summary>
/// Third member of the 돏돍 group, all three at ek.돇.
/// </summary>
[ReportedFinding]
internal class BreaksViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_Prestavky;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돏돍();
    }
}
/// <summary>
/// Middle grade, and the only class here that returns 돢돡 from 뎜.
/// </summary>
[ReportedFinding]
internal class WrongActivityTypeViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_NespravnyDruhCinnosti;
    }

    public override ek 돛()
    {
        return ek.돛;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돢돡();
    }
}
/// <summary>
/// Middle grade with 돏돕, which no other class here uses.
/// </summary>
[ReportedFinding]
internal class CardNotReplacedViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_NevymenenaKarta;
    }

    public override ek 돛()
    {
        return ek.돛;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돏돕();
    }
}
/// <summary>
/// Top grade with 뎚뎧; the 뎚뎨 on OffenceRecordNotPresentedViolation is a different member despite
/// the near name.
/// </summary>
[ReportedFinding]
internal class UnreportedTheftViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_NeoznamenaKradez;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.뎚뎧();
    }
}
/// <summary>
/// Top grade with 돏돋, which is unique among these classes.
/// </summary>
[ReportedFinding]
internal class InspectionRefusalViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_OdmitnutiKontroly;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돏돋();
    }
}
/// <summary>
/// Lowest grade ek.돎 with 돢돆, which no other class here returns.
/// </summary>
[ReportedFinding]
internal class CardLendingViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_PoskytnutiKarty;
    }

    public override ek 돛()
    {
        return ek.돎;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돢돆();
    }
}
/// <summary>
/// Last of the four lowest-grade classes; 돢뎰 belongs to this class alone.
/// </summary>
[ReportedFinding]
internal class NoEmploymentViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_BezPracovnihoPomeru;
    }

    public override ek 돛()
    {
        return ek.돎;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돢뎰();
    }
}
/// <summary>
/// First of the four classes whose 돖 returns 뎡뎦 instead of 돎뎯, all four at the top grade. Its 뎜 is
/// 뎓덷, making it the last of the six classes that share that text.
/// </summary>
[ReportedFinding]
internal class DistanceBonusViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_VyhodaZaVzdalenost;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.뎡뎦();
    }

    public override string 뎜()
    {
        return d.hb.뎓덷();
    }
}
/// <summary>
/// Returns 뎡뎦 like DistanceBonusViolation, but returns 돀뎜 from 뎜, matching the card-use classes
/// rather than the tachograph ones.
/// </summary>
[ReportedFinding]
internal class RecordManipulationViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_ManipulaceSeZaznamy;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.뎡뎦();
    }

    public override string 뎜()
    {
        return d.hb.돀뎜();
    }
}
/// <summary>
/// Pairs 뎡뎦 with 돀덳, the 뎜 it shares with DriverCardNotPresentedViolation; that class returns 돎뎯
/// and a lower grade.
/// </summary>
[ReportedFinding]
internal class ForgeryViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_Falsovani;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.뎡뎦();
    }

    public override string 뎜()
    {
        return d.hb.돀덳();
    }
}
/// <summary>
/// Last of the 뎡뎦 classes; its 돏돊 is shared with MissingWorkBreakViolation, which is graded lower.
/// </summary>
[ReportedFinding]
internal class HackingViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_Hacking;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.뎡뎦();
    }

    public override string 뎜()
    {
        return d.hb.돏돊();
    }
}
/// <summary>
/// Returns 돎뎯 from 돖 again; top grade with 돀뎜, the fourth class here that returns it.
/// </summary>
[ReportedFinding]
internal class ForeignOrMultipleCardsViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_CiziNeboViceKaret;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돀뎜();
    }
}
/// <summary>
/// Top grade with 돏돃, a different member from the 돢돃 on MissingManualReasonPrintoutViolation.
/// </summary>
[ReportedFinding]
internal class RecordingEquipmentNotUsedViolation : Sk462Violation
{
    public override bbLoc 덳()
    {
        return locMessages.n_462SK_msg_NepouzivaZaznamoveZarizeni;
    }

    public override ek 돛()
    {
        return ek.돇;
    }

    public override ej 덷()
    {
        return ej.돇;
    }

    public override string 돇()
    {
        return d.hb.돢뎅();
    }

    public override string 돖()
    {
        return d.hb.돎뎯();
    }

    public override string 뎜()
    {
        return d.hb.돏돃();
    }
}
