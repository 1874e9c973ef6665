using System.Globalization;
using lornerex.App;

namespace tagm;

/// <summary>Values of the running application the tagm dialogs read.</summary>
internal static class API
{
  internal static class Languages
  {
    /// <summary>
    /// The country code (ISO alpha-2, upper case) of the current language's culture, e.g. "CZ" for "cs";
    /// empty when the language names no country.
    /// </summary>
    internal static string CurrentLCID
    {
      get
      {
        try
        {
          CultureInfo culture = CultureInfo.CreateSpecificCulture(bbApp.Loc.CurrentLanguage);
          return new RegionInfo(culture.Name).TwoLetterISORegionName;
        }
        catch (Exception)
        {
          return string.Empty;
        }
      }
    }
  }
}

/// <summary>Images of the tagm dialogs.</summary>
internal static class Images
{
  internal static lornerex.App.UI.RES_BITMAP Warning => lornerex.App.UI.AppIcons.SymbolWarning;
}
