/*
 * Declares thirteen classes that derive from 돖.Norm165Violation and carry the 돛.ReportedFinding
 * attribute, differing only in the values their overrides return. Each override is an expression
 * body that returns either a constant or the result of a d.hb call, and no class declares fields,
 * so calls can come in any order. Every class overrides 덳(), 돛(), 덷(), 돇() and 돖(); only some
 * override 뎙(), 돎() or 뎜(), and the others keep the base class behaviour for those. To add a
 * finding, copy a class and change its returned values; the attribute must stay.
 */
using App = lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 뎙
{
  /// <summary>
  /// The 돛.ReportedFinding attribute is what lets EvaluationTypeRegistry.덷(DateTime) offer this type; without it the type is loaded
  /// but never returned there.
  /// </summary>
  [돛.ReportedFinding]
  class UndocumentedDriverActivities : 돖.Norm165Violation
  {
    /// <summary>
    /// The only type here that overrides 돎().
    /// </summary>
    public override 돛.Finding.el 돎() => global::돛.Finding.el.덵;

    /// <summary>
    /// Each class here returns a different locMessages entry, so this value is the only thing that
    /// tells apart classes whose other overrides match.
    /// </summary>
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_NedolozeneRezimyCinnostiRidice;

    /// <summary>
    /// Serious, so each occurrence adds 10 points to the yearly score.
    /// </summary>
    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

    /// <summary>
    /// UndocumentedDriverActivities is the only class in this file that returns ej.덷; all twelve
    /// others return ej.돇.
    /// </summary>
    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

    /// <summary>
    /// Twelve of the thirteen classes return d.hb.돢덲() here; only SheetsOrPrintoutsNotPresented
    /// differs.
    /// </summary>
    public override string 돇() => d.hb.돢덲();

    /// <summary>
    /// d.hb.돢뎁() is also returned by RecordsNotAddedToSheet and RecordsNotAddedToCard.
    /// </summary>
    public override string 돖() => d.hb.돢뎁();

    /// <summary>
    /// The date lookup offers this type only up to this date.
    /// </summary>
    public override System.DateTime 뎙() => new System.DateTime(2010, 1, 1);
  }

  [돛.ReportedFinding]
  class SheetsOrPrintoutsNotPresented : 돖.Norm165Violation
  {
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_NepredlozenSpravnyPocetListyVytisku;

    /// <summary>
    /// Same ek value as most classes here; only CrewWrongRecordSheet and
    /// SecondDriverCardInsertedWrongly return ek.돛.
    /// </summary>
    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

    /// <summary>
    /// Unlike UndocumentedDriverActivities, which returns 덷, this returns 돇.
    /// </summary>
    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

    /// <summary>
    /// The only 돇() override in this file that calls d.hb.돢돧() rather than d.hb.돢덲().
    /// </summary>
    public override string 돇() => d.hb.돢돧();

    /// <summary>
    /// d.hb.돎뎯() is shared with the last four classes in this file.
    /// </summary>
    public override string 돖() => d.hb.돎뎯();

    /// <summary>
    /// Same value as UndocumentedDriverActivities; classes without this override keep the base
    /// class value.
    /// </summary>
    public override System.DateTime 뎙() => new System.DateTime(2010, 1, 1);
  }

  [돛.ReportedFinding]
  class WrongActivityType : 돖.Norm165Violation
  {
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_NespravnyDruhCinnosti;

    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

    public override string 돇() => d.hb.돢덲();

    /// <summary>
    /// No other class here returns d.hb.뎛독().
    /// </summary>
    public override string 돖() => d.hb.뎛독();
  }

  [돛.ReportedFinding]
  class CrewWrongRecordSheet : 돖.Norm165Violation
  {
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_OsadkaNespravnyList;

    /// <summary>
    /// Medium severity, worth 5 points in the yearly score.
    /// </summary>
    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돛;

    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

    public override string 돇() => d.hb.돢덲();

    /// <summary>
    /// Together with SecondDriverCardInsertedWrongly, the only classes returning d.hb.돢뎉().
    /// </summary>
    public override string 돖() => d.hb.돢뎉();
  }

  [돛.ReportedFinding]
  class SecondDriverCardInsertedWrongly : 돖.Norm165Violation
  {
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_DruhyRidicChybneVlozeni;

    /// <summary>
    /// Medium severity, like CrewWrongRecordSheet, with the same 돇() and 돖() codes.
    /// </summary>
    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돛;

    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

    public override string 돇() => d.hb.돢덲();

    public override string 돖() => d.hb.돢뎉();
  }

  [돛.ReportedFinding]
  class RecordsNotAddedToSheet : 돖.Norm165Violation
  {
    /// <summary>
    /// Matches UndocumentedDriverActivities in 돇() and 돖() but keeps the base 돎() and 뎙() and
    /// returns ej.돇.
    /// </summary>
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_NedoplnilZaznamyNaList;

    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

    public override string 돇() => d.hb.돢덲();

    /// <summary>
    /// Returns the same 돛(), 덷(), 돇() and 돖() values as RecordsNotAddedToCard, which in addition
    /// overrides 뎜() and 뎙().
    /// </summary>
    public override string 돖() => d.hb.돢뎁();
  }

  [돛.ReportedFinding]
  class RecordsNotAddedToCard : 돖.Norm165Violation
  {
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_NedoplnilZaznamyNaKartu;

    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

    public override string 돇() => d.hb.돢덲();

    public override string 돖() => d.hb.돢뎁();

    /// <summary>
    /// The only type here that overrides 뎜().
    /// </summary>
    public override string 뎜() => d.hb.돀뎜();

    /// <summary>
    /// Its end bound is earlier than the 2010 bound of the others that set one, so it drops out of
    /// the date lookup sooner.
    /// </summary>
    public override System.DateTime 뎙() => new System.DateTime(2000, 1, 1);
  }

  [돛.ReportedFinding]
  class DamagedRecordSheetsUsed : 돖.Norm165Violation
  {
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_PouzitiPoskozenychZaznamovychListu;

    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

    public override string 돇() => d.hb.돢덲();

    /// <summary>
    /// d.hb.뎡뎦() is returned only here and by DirtyOrDamagedCardUsed, whose other overrides apart
    /// from 덳() match this class.
    /// </summary>
    public override string 돖() => d.hb.뎡뎦();
  }

  [돛.ReportedFinding]
  class DirtyOrDamagedCardUsed : 돖.Norm165Violation
  {
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_PouzitiZnecistenePoskozeneKarty;

    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

    public override string 돇() => d.hb.돢덲();

    public override string 돖() => d.hb.뎡뎦();
  }

  [돛.ReportedFinding]
  class RecordSheetUsedOver24Hours : 돖.Norm165Violation
  {
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_ListPouzivanDeleJak24;

    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

    public override string 돇() => d.hb.돢덲();

    /// <summary>
    /// From here on, each of the four classes returns ek.돇, ej.돇, d.hb.돢덲() and d.hb.돎뎯(), so only
    /// 덳() sets them apart.
    /// </summary>
    public override string 돖() => d.hb.돎뎯();
  }

  [돛.ReportedFinding]
  class RecordSheetNotUsed : 돖.Norm165Violation
  {
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_NepouzityZaznamovyList;

    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

    public override string 돇() => d.hb.돢덲();

    public override string 돖() => d.hb.돎뎯();
  }

  [돛.ReportedFinding]
  class UnauthorizedCardRemoval : 돖.Norm165Violation
  {
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_NeopravneneVyjmutiKarty;

    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

    public override string 돇() => d.hb.돢덲();

    public override string 돖() => d.hb.돎뎯();
  }

  /// <summary>
  /// The last class; like the three before it, it keeps the base 돎(), 뎜() and 뎙().
  /// </summary>
  [돛.ReportedFinding]
  class DrivingWithoutDriverCard : 돖.Norm165Violation
  {
    public override lornerex.App.Localization.bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_RizeniBezKartyRidice;

    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

    public override string 돇() => d.hb.돢덲();

    public override string 돖() => d.hb.돎뎯();
  }
}
