using lornerex.App.Localization;

namespace lornerex.NorvaBex.Core.Localization;

/// <summary>Texts of the driver document dialog.</summary>
internal static class LocText
{
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Add = new(nameof(bb_NorvaBex_Localization_Driver_Document_Add), "New document", bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Edit = new(nameof(bb_NorvaBex_Localization_Driver_Document_Edit), "Edit document", bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Type = new(nameof(bb_NorvaBex_Localization_Driver_Document_Type), "Type", bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Begin = new(nameof(bb_NorvaBex_Localization_Driver_Document_Begin), "From", bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_End = new(nameof(bb_NorvaBex_Localization_Driver_Document_End), "To", bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Transfer = new(nameof(bb_NorvaBex_Localization_Driver_Document_Transfer), "Transfer to the linked record", bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Conflict_Title = new(nameof(bb_NorvaBex_Localization_Driver_Document_Conflict_Title), "Undocumented period", bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Conflict_Description = new(nameof(bb_NorvaBex_Localization_Driver_Document_Conflict_Description), "The document reaches into the undocumented period that ends at {0}. Save it?", bbLocalizationPriority.Normal);
  internal static readonly bbLoc bb_NorvaBex_Localization_Driver_Document_Conflict_Confirm = new(nameof(bb_NorvaBex_Localization_Driver_Document_Conflict_Confirm), "Save", bbLocalizationPriority.Normal);
}
