/*
 * Holds the localized texts the timeline uses as shared static fields, each created once when the
 * class is first used. Every text is built the same way: its own field name, through nameof,
 * passed as both of the first two arguments, with default priority. Renaming a field therefore
 * changes both values passed for it. Code elsewhere reads these through their GetText method, as
 * the shell pages do with their own texts.
 */
using lornerex.App.Localization;

namespace TextResources;

/// <summary>The timeline's texts: node captions, tooltip labels and kinds of periods and places.</summary>
internal static class TimelineTexts
{
	/// <summary>
	/// The fields are kept in alphabetical order by name. A new text follows the same pattern of
	/// name, name, default priority.
	/// </summary>
	public static readonly bbLoc AetrRest = new(nameof(AetrRest), nameof(AetrRest), bbLocalizationPriority.Default);
	public static readonly bbLoc AetrWork = new(nameof(AetrWork), nameof(AetrWork), bbLocalizationPriority.Default);
	public static readonly bbLoc CoDriverSlot = new(nameof(CoDriverSlot), nameof(CoDriverSlot), bbLocalizationPriority.Default);
	public static readonly bbLoc CompensationDeadline = new(nameof(CompensationDeadline), nameof(CompensationDeadline), bbLocalizationPriority.Default);
	public static readonly bbLoc CompensationPlacement = new(nameof(CompensationPlacement), nameof(CompensationPlacement), bbLocalizationPriority.Default);
	public static readonly bbLoc CrewPeriod = new(nameof(CrewPeriod), nameof(CrewPeriod), bbLocalizationPriority.Default);
	public static readonly bbLoc DocumentedPeriod = new(nameof(DocumentedPeriod), nameof(DocumentedPeriod), bbLocalizationPriority.Default);
	public static readonly bbLoc Documents = new(nameof(Documents), nameof(Documents), bbLocalizationPriority.Default);
	public static readonly bbLoc DownloadedPeriod = new(nameof(DownloadedPeriod), nameof(DownloadedPeriod), bbLocalizationPriority.Default);
	/// <summary>
	/// DriverCaption and VehicleCaption sit apart in the alphabetical order but are built
	/// identically. Only their names differ.
	/// </summary>
	public static readonly bbLoc DriverCaption = new(nameof(DriverCaption), nameof(DriverCaption), bbLocalizationPriority.Default);
	public static readonly bbLoc DriverData = new(nameof(DriverData), nameof(DriverData), bbLocalizationPriority.Default);
	public static readonly bbLoc DriverSlot = new(nameof(DriverSlot), nameof(DriverSlot), bbLocalizationPriority.Default);
	public static readonly bbLoc EmployedBetween = new(nameof(EmployedBetween), nameof(EmployedBetween), bbLocalizationPriority.Default);
	public static readonly bbLoc EmployedSince = new(nameof(EmployedSince), nameof(EmployedSince), bbLocalizationPriority.Default);
	public static readonly bbLoc FerryTrain = new(nameof(FerryTrain), nameof(FerryTrain), bbLocalizationPriority.Default);
	public static readonly bbLoc GpsCovered = new(nameof(GpsCovered), nameof(GpsCovered), bbLocalizationPriority.Default);
	public static readonly bbLoc GpsNotCovered = new(nameof(GpsNotCovered), nameof(GpsNotCovered), bbLocalizationPriority.Default);
	public static readonly bbLoc IrregularTransportEnd = new(nameof(IrregularTransportEnd), nameof(IrregularTransportEnd), bbLocalizationPriority.Default);
	/// <summary>
	/// Load, LoadAndUnload and Unload are three separate texts, so each can be translated on its
	/// own.
	/// </summary>
	public static readonly bbLoc Load = new(nameof(Load), nameof(Load), bbLocalizationPriority.Default);
	public static readonly bbLoc LoadAndUnload = new(nameof(LoadAndUnload), nameof(LoadAndUnload), bbLocalizationPriority.Default);
	public static readonly bbLoc Nations = new(nameof(Nations), nameof(Nations), bbLocalizationPriority.Default);
	public static readonly bbLoc NightPeriod = new(nameof(NightPeriod), nameof(NightPeriod), bbLocalizationPriority.Default);
	public static readonly bbLoc NotDownloaded = new(nameof(NotDownloaded), nameof(NotDownloaded), bbLocalizationPriority.Default);
	public static readonly bbLoc OdometerBetween = new(nameof(OdometerBetween), nameof(OdometerBetween), bbLocalizationPriority.Default);
	public static readonly bbLoc OdometerValue = new(nameof(OdometerValue), nameof(OdometerValue), bbLocalizationPriority.Default);
	public static readonly bbLoc OutOfScope = new(nameof(OutOfScope), nameof(OutOfScope), bbLocalizationPriority.Default);
	public static readonly bbLoc PlaceBegin = new(nameof(PlaceBegin), nameof(PlaceBegin), bbLocalizationPriority.Default);
	public static readonly bbLoc PlaceEnd = new(nameof(PlaceEnd), nameof(PlaceEnd), bbLocalizationPriority.Default);
	public static readonly bbLoc PlacePosition = new(nameof(PlacePosition), nameof(PlacePosition), bbLocalizationPriority.Default);
	public static readonly bbLoc Places = new(nameof(Places), nameof(Places), bbLocalizationPriority.Default);
	public static readonly bbLoc ReducedWeeklyRest = new(nameof(ReducedWeeklyRest), nameof(ReducedWeeklyRest), bbLocalizationPriority.Default);
	public static readonly bbLoc RestCompensated = new(nameof(RestCompensated), nameof(RestCompensated), bbLocalizationPriority.Default);
	public static readonly bbLoc RestNotCompensated = new(nameof(RestNotCompensated), nameof(RestNotCompensated), bbLocalizationPriority.Default);
	public static readonly bbLoc SafetyRest = new(nameof(SafetyRest), nameof(SafetyRest), bbLocalizationPriority.Default);
	/// <summary>
	/// The four Source texts are separate fields of the same shape, with no shared base text.
	/// </summary>
	public static readonly bbLoc SourceCard = new(nameof(SourceCard), nameof(SourceCard), bbLocalizationPriority.Default);
	public static readonly bbLoc SourceManual = new(nameof(SourceManual), nameof(SourceManual), bbLocalizationPriority.Default);
	public static readonly bbLoc SourceOther = new(nameof(SourceOther), nameof(SourceOther), bbLocalizationPriority.Default);
	public static readonly bbLoc SourceVehicleUnit = new(nameof(SourceVehicleUnit), nameof(SourceVehicleUnit), bbLocalizationPriority.Default);
	public static readonly bbLoc UndocumentedPeriod = new(nameof(UndocumentedPeriod), nameof(UndocumentedPeriod), bbLocalizationPriority.Default);
	public static readonly bbLoc UnknownOperation = new(nameof(UnknownOperation), nameof(UnknownOperation), bbLocalizationPriority.Default);
	public static readonly bbLoc Unload = new(nameof(Unload), nameof(Unload), bbLocalizationPriority.Default);
	public static readonly bbLoc VehicleCaption = new(nameof(VehicleCaption), nameof(VehicleCaption), bbLocalizationPriority.Default);
	public static readonly bbLoc VehicleEvent = new(nameof(VehicleEvent), nameof(VehicleEvent), bbLocalizationPriority.Default);
	public static readonly bbLoc VehicleFault = new(nameof(VehicleFault), nameof(VehicleFault), bbLocalizationPriority.Default);
	public static readonly bbLoc WeekAssignment = new(nameof(WeekAssignment), nameof(WeekAssignment), bbLocalizationPriority.Default);
	/// <summary>
	/// Because nameof is used, a misspelt or renamed field changes its lookup values rather than
	/// failing at compile time.
	/// </summary>
	public static readonly bbLoc WeeklyRest = new(nameof(WeeklyRest), nameof(WeeklyRest), bbLocalizationPriority.Default);
}
