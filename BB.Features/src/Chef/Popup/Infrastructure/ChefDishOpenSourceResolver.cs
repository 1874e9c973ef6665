/*
 * Maps how the chef popup was opened onto the dish-level open source enum, carrying over only
 * Deeplink and RoomTip.
 */
namespace BB.Features.Chef.Popup.Infrastructure
{
    internal static class ChefDishOpenSourceResolver
    {
        public static Common.ChefDishOpenSource ResolveFromChefOpenSource(ChefOpenSource openSource)
        {
            switch (openSource)
            {
                case ChefOpenSource.Deeplink:
                    return Common.ChefDishOpenSource.Deeplink;
                case ChefOpenSource.RoomTip:
                    return Common.ChefDishOpenSource.RoomTip;
                // Every other source, FeaturedDock included, becomes Undefined.
                default:
                    return Common.ChefDishOpenSource.Undefined;
            }
        }
    }
}
