/*
 * Declares the localized texts of the driver document dialog as bbLoc objects. Each one is built
 * once, when the class is first used, from its own field name passed twice and the Normal
 * priority.
 */
using lornerex.App.Localization;

namespace lornerex.NorvaBex.Core.Localization;

/// <summary>Texts of the driver document dialog.</summary>
internal static class LocText
{
  /// <summary>
  /// Add, Edit, Type, Begin, End and Transfer each pass nameof of the field as both of the first
  /// two constructor arguments. Renaming a field therefore changes both values handed to bbLoc.
  /// </summary>
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Add = new(nameof(bb_NorvaBex_Localization_Driver_Document_Add), nameof(bb_NorvaBex_Localization_Driver_Document_Add), bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Edit = new(nameof(bb_NorvaBex_Localization_Driver_Document_Edit), nameof(bb_NorvaBex_Localization_Driver_Document_Edit), bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Type = new(nameof(bb_NorvaBex_Localization_Driver_Document_Type), nameof(bb_NorvaBex_Localization_Driver_Document_Type), bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Begin = new(nameof(bb_NorvaBex_Localization_Driver_Document_Begin), nameof(bb_NorvaBex_Localization_Driver_Document_Begin), bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_End = new(nameof(bb_NorvaBex_Localization_Driver_Document_End), nameof(bb_NorvaBex_Localization_Driver_Document_End), bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Transfer = new(nameof(bb_NorvaBex_Localization_Driver_Document_Transfer), nameof(bb_NorvaBex_Localization_Driver_Document_Transfer), bbLocalizationPriority.Normal);
  /// <summary>
  /// The three conflict texts follow the same pattern. They are internal and static readonly, so
  /// all callers share the same instance and no caller can replace it after initialization.
  /// </summary>
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Conflict_Title = new(nameof(bb_NorvaBex_Localization_Driver_Document_Conflict_Title), nameof(bb_NorvaBex_Localization_Driver_Document_Conflict_Title), bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Conflict_Description = new(nameof(bb_NorvaBex_Localization_Driver_Document_Conflict_Description), nameof(bb_NorvaBex_Localization_Driver_Document_Conflict_Description), bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Conflict_Confirm = new(nameof(bb_NorvaBex_Localization_Driver_Document_Conflict_Confirm), nameof(bb_NorvaBex_Localization_Driver_Document_Conflict_Confirm), bbLocalizationPriority.Normal);
}
