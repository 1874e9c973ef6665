using lornerex.App.Localization;

namespace TextResources;

/// <summary>Texts shared by the screens: the mark of a regulation inherited from the company.</summary>
internal static class CommonTexts
{
	public static readonly bbLoc Inherited = new(nameof(Inherited), nameof(Inherited), bbLocalizationPriority.Default);
}
