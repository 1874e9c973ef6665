/*
 * The four outcomes a starter pack popup reports: share, close, and the two checkbox state
 * changes.
 */
namespace BB.Features.Chef.External.StarterPack;

public enum ChefStarterPackPopupResult
{
    Share,
    Close,
    CheckboxChecked,
    CheckboxUncheked
}
