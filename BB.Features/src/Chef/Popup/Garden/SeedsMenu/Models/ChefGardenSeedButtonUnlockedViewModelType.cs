/*
 * Kinds of unlocked seed button: default, remove or view only.
 */
namespace BB.Features.Chef.Popup.Garden.SeedsMenu.Models
{
    internal enum ChefGardenSeedButtonUnlockedViewModelType
    {
        Default,
        Remove,
        ViewOnly,
    }
}
