/*
 * Turns a generic game link action into a chef link action. TryConvert branches on the link type.
 * Plain links need a destination that parses as one int, the chef id. Category, dish, leaderboard
 * and feature-area links use TryParseDestination to get a chef id and a second int. GetLink then
 * maps the link type to its ChefLink value. A parse failure is logged and returns false. Link
 * types that are not listed return false without logging.
 */
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.Main;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.FeaturedSystem.Actions.Model;
using XLog;
using System.Diagnostics.CodeAnalysis;


namespace BB.Features.Chef.Infrastructure
{
    internal class ChefLinkActionConverter : IChefLinkActionConverter
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ChefLinkActionConverter));

        public bool TryConvert(GameLinkAction action, out ChefLinkAction chefAction)
        {
            // Starting from null makes any unlisted link type fall through the switch and return
            // false.
            chefAction = null;

            int chefId;

            switch (action.Link)
            {
                case LinkType.ChefRestaurant:
                case LinkType.ChefIngredients:
                case LinkType.ChefGoldenPantry:
                case LinkType.ChefRules:
                case LinkType.ChefTiersMap:
                case LinkType.ChefTiersTable:
                case LinkType.ChefGarden:
                    // For example, the destination "12" gives chef id 12. A non-numeric
                    // destination is logged and the action stays null.
                    if (int.TryParse(action.Destination, out chefId))
                    {
                        chefAction = new ChefLinkAction(GetLink(action.Link), chefId);
                    }
                    else
                    {
                        HandleConversionFailed(action);
                    }
                    break;
                case LinkType.ChefCategory:
                    // The second parsed value becomes the category the popup opens on.
                    if (action.TryParseDestination(out chefId, out int defaultCategoryId))
                    {
                        chefAction = new ChefLinkAction(GetLink(action.Link), chefId,
                            categoryId: defaultCategoryId);
                    }
                    else
                    {
                        HandleConversionFailed(action);
                    }
                    break;
                case LinkType.ChefDish:
                case LinkType.ChefSpecialDish:
                    int dishId;
                    // The second parsed value is the dish to open. Both dish link types share this
                    // branch and differ only in the ChefLink from GetLink.
                    if (action.TryParseDestination(out chefId, out dishId))
                    {
                        chefAction = new ChefLinkAction(GetLink(action.Link), chefId, dishId: dishId);
                    }
                    else
                    {
                        HandleConversionFailed(action);
                    }
                    break;
                case LinkType.ChefLeaderBoard:
                    int leagueId;
                    // The second value is cast to a leaderboard tab. When the two-value parse
                    // fails, the next branch tries the destination as a single chef id, which
                    // opens the leaderboard without a tab. The failure is logged only when both
                    // parses fail.
                    if (action.TryParseDestination(out chefId, out leagueId))
                    {
                        chefAction = new ChefLinkAction(GetLink(action.Link), chefId, 
                            leaderBoardTab: (ChefLeaderBoardTabType)leagueId);
                    }
                    else if (int.TryParse(action.Destination, out chefId))
                    {
                        chefAction = new ChefLinkAction(GetLink(action.Link), chefId);
                    }
                    else
                    {
                        HandleConversionFailed(action);
                    }
                    break;
                case LinkType.ChefFeatureArea:
                    int defaultBannerPanelType;
                    // The second value is cast to the banners panel tab that the feature area
                    // opens on.
                    if (action.TryParseDestination(out chefId, out defaultBannerPanelType))
                    {
                        chefAction = new ChefLinkAction(
                            GetLink(action.Link),
                            chefId,
                            featureAreaTabType: (BannersPanelTabType)defaultBannerPanelType);
                    }
                    else
                    {
                        HandleConversionFailed(action);
                    }
                    break;
            }

            // Success means exactly that one of the branches built an action.
            return chefAction != null;
        }

        /// <summary>
        /// The message embeds the action's string form so the failing link can be found in the log.
        /// </summary>
        private static void HandleConversionFailed(GameLinkAction action)
        {
            Log.Error($"Can't convert GameLinkAction=\"{action}\"");
        }

        /// <summary>
        /// ChefRestaurant has no case of its own and, like any other unmatched type, maps to
        /// OpenRestaurant through default.
        /// </summary>
        private static ChefLink GetLink(LinkType type)
        {
            switch (type)
            {
                case LinkType.ChefIngredients:
                    return ChefLink.OpenIngredients;
                case LinkType.ChefGoldenPantry:
                    return ChefLink.OpenGoldenPantry;
                case LinkType.ChefRules:
                    return ChefLink.OpenRules;
                case LinkType.ChefCategory:
                    return ChefLink.OpenCategory;
                case LinkType.ChefDish:
                    return ChefLink.OpenDish;
                case LinkType.ChefSpecialDish:
                    return ChefLink.OpenSpecialDish;
                case LinkType.ChefTiersMap:
                    return ChefLink.OpenTiersMap;
                case LinkType.ChefTiersTable:
                    return ChefLink.OpenTiersTable;
                case LinkType.ChefLeaderBoard:
                    return ChefLink.OpenLeaderBoard;
                case LinkType.ChefGarden:
                    return ChefLink.OpenGarden;
                case LinkType.ChefFeatureArea:
                    return ChefLink.OpenFeatureArea;
                default:
                    return ChefLink.OpenRestaurant;
            }
        }
    }
}
