using lornerex.App.Localization;

namespace lornerex.NorvaBex.API.Localization;

/// <summary>Texts of the Welmerio screens; the tagm dialogs use <see cref="Books"/> as the default text of their keys.</summary>
internal static class locWelmerio
{
  internal static readonly bbLoc Books = new(nameof(Books), nameof(Books), bbLocalizationPriority.Normal);
}
