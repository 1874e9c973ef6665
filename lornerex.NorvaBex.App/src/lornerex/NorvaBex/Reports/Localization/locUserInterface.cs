using lornerex.App.Localization;

namespace lornerex.NorvaBex.Reports.Localization;

/// <summary>Texts of the user interface named by the GUI2 dialogs (column names of the vehicle list).</summary>
internal static class locUserInterface
{
  internal static readonly bbLoc MainMenu_Vehicle_Registration = new(nameof(MainMenu_Vehicle_Registration), nameof(MainMenu_Vehicle_Registration), bbLocalizationPriority.Normal);
  internal static readonly bbLoc MainMenu_Machine_ID = new(nameof(MainMenu_Machine_ID), nameof(MainMenu_Machine_ID), bbLocalizationPriority.Normal);
}
