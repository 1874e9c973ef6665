/*
 * Impression name constant for the expired pantry-pass popup being viewed.
 */
namespace BB.Features.Chef.Popup.Pantry.Popups
{
    internal static class ChefPantryPopupsImpressions
    {
        public const string PantryPassExpiredPopupViewed = "pp_times_up_popup_viewed";
    }
}
