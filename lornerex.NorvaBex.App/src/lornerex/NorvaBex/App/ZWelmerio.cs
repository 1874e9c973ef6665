using lornerex.App.Localization;
using lornerex.App.UI;
using SkiaSharp;

namespace lornerex.NorvaBex.App;

/// <summary>State of a driver's card as the drivers dashboard shows it (icon, tooltip, filter).</summary>
internal enum uiKartaTool
{
  INFO,
  WARN,
  ERROR,
}

/// <summary>Texts, colours and images of the Welmerio screens.</summary>
internal static class ZWelmerio
{
  internal static class Texts
  {
    /// <summary>Whether a date is set (see <see cref="AppTheme.IsValid"/>).</summary>
    public static bool IsValid(DateTime value) => AppTheme.IsValid(value);

    /// <summary>"N days ago" (see <see cref="AppTheme.GetText"/>).</summary>
    public static string Days(int days) => AppTheme.GetText(days);

    /// <summary>A number without trailing zeros (2.50 → "2.5", 3.0 → "3").</summary>
    public static string RemoveZeros(decimal value) => value.ToString("0.##");
  }

  internal static class Colors
  {
    /// <summary>A value within the limits that still asks for attention.</summary>
    public static readonly SKColor InfoValidationLimit = AppTheme.Blue;
  }

  internal static class ResTools
  {
    private static readonly bbLoc locInfo = new(nameof(locInfo), nameof(locInfo), bbLocalizationPriority.Normal);
    private static readonly bbLoc locWarn = new(nameof(locWarn), nameof(locWarn), bbLocalizationPriority.Normal);
    private static readonly bbLoc locError = new(nameof(locError), nameof(locError), bbLocalizationPriority.Normal);

    /// <summary>The text of a card state (tooltip and filter entry).</summary>
    public static string Resource_include_Karta(uiKartaTool state) => state switch
    {
      uiKartaTool.ERROR => locError.GetText(),
      uiKartaTool.WARN => locWarn.GetText(),
      _ => locInfo.GetText(),
    };

    /// <summary>The icon of a card state.</summary>
    public static RES_BITMAP Resource_toolbar(uiKartaTool state) => state switch
    {
      uiKartaTool.ERROR => AppIcons.SymbolStop,
      uiKartaTool.WARN => AppIcons.SymbolWarning,
      _ => AppIcons.SymbolCheck,
    };
  }

  internal static class ResProject
  {
    public static readonly RES_BITMAP Delete_24x24 = new RES_BITMAP_Placeholder("images.icons.delete-24.png", 24, 24);
  }
}
