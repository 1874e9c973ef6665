/*
 * Builds asset paths for the pick-pack feature by inserting a theme name and a fixed or numbered
 * asset name into one of several path templates. Most views come from the theme's minigame folder.
 * Popups, rewards, badges and featured-dock icons have their own folders, and sticker icons come
 * from the album tree rather than the main one. The class holds no state, so each method returns
 * the same string for the same arguments.
 */
namespace BB.Features.PickPack
{
    internal class PickPackPathResolver : IPickPackPathResolver
    {
        /// <summary>
        /// Every template takes the theme name as {0} and the asset name as {1}, and ends in
        /// .object. A null theme formats as an empty folder name, because string.Format treats null
        /// arguments as empty.
        /// </summary>
        private const string PickPackMinigamePathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/minigame/{1}.object";
        /// <summary>
        /// This is the only template under the album tree instead of main, and it is used for
        /// sticker icon views.
        /// </summary>
        private const string PickPackCardsPathFormat = "dynamic/features/pick_a_pack/album/themes/{0}/sticker_cards/{1}.object";
        private const string PickPackPopupsPathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/popups/{1}.object";
        private const string PickPackRewardsPathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/rewards/{1}.object";
        private const string PickPackFeatureDockIconPathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/fd_icon/{1}.object";
        private const string PickPackFeatureDockIconFaceliftPathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/fd_icon_facelift/{1}.object";
        private const string PickPackBenefitBadgePathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/badges/{1}.object";

        public string ResolveRewardFlyAnimViewPath(string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, "reward_fly");
        }

        public string ResolveRarityFlyAnimViewPath(string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, "heart_fly");
        }

        public string ResolveConversionRarityFlyAnimViewPath(string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, "heart_convert_fly");
        }

        /// <summary>
        /// Example: stickerId 7 with theme "spring" gives
        /// dynamic/features/pick_a_pack/album/themes/spring/sticker_cards/sticker_7.object.
        /// </summary>
        public string ResolveStickerIconViewPath(int stickerId, string themeName)
        {
            return string.Format(PickPackCardsPathFormat, themeName, $"sticker_{stickerId}");
        }

        public string ResolveMinigameViewPath(string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, "minigame");
        }

        public string ResolveRulesPopupViewPath(string themeName)
        {
            return string.Format(PickPackPopupsPathFormat, themeName, "rules");
        }

        public string ResolveStageIndicatorViewPath(string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, "stage_indicator");
        }

        public string ResolveJokerCardViewPath(string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, "card_joker");
        }

        public string ResolveRewardCardViewPath(string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, "card_regular");
        }

        public string ResolveStickerViewPath(int stageId, string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, $"card_sticker_set_{stageId}");
        }

        /// <summary>
        /// The pack id is placed in the file name, so pack 3 with theme "spring" resolves to
        /// .../themes/spring/minigame/pack_3.object. ResolveRevealingPackViewPath adds a _reveal
        /// suffix to the same name.
        /// </summary>
        public string ResolvePackViewPath(int packId, string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, $"pack_{packId}");
        }

        public string ResolveRevealingPackViewPath(int packId, string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, $"pack_{packId}_reveal");
        }

        public string ResolveStageRewardsViewPath(string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, "stage_reward");
        }

        /// <summary>
        /// Unlike the view resolvers, this does not use a .object template. It formats the minigame
        /// folder and appends /config.json, giving .../themes/{theme}/minigame/config.json.
        /// </summary>
        public string ResolveMinigameConfigPath(string themeName)
        {
            return string.Format("dynamic/features/pick_a_pack/main/themes/{0}/minigame", themeName) + "/config.json";
        }

        public string ResolveStageCompletePopupViewPath(string themeName)
        {
            return string.Format(PickPackPopupsPathFormat, themeName, "set_complete");
        }

        /// <summary>
        /// The regular and facelift featured-dock icons both load a file named scene and differ
        /// only in folder, fd_icon or fd_icon_facelift.
        /// </summary>
        public string ResolveFeaturedDockIconPath(string themeName)
        {
            return string.Format(PickPackFeatureDockIconPathFormat, themeName, "scene");
        }

        public string ResolveFeaturedDockIconFaceliftPath(string themeName)
        {
            return string.Format(PickPackFeatureDockIconFaceliftPathFormat, themeName, "scene");
        }

        /// <summary>
        /// The template id becomes the file name, so template 2 resolves to badges/badge_2.object
        /// inside the theme.
        /// </summary>
        public string ResolveBenefitBadgeViewPath(int templateId, string themeName)
        {
            return string.Format(PickPackBenefitBadgePathFormat, themeName, $"badge_{templateId}");
        }

        public string ResolveRecompletePopupViewPath(string themeName)
        {
            return string.Format(PickPackPopupsPathFormat, themeName, "recomplete");
        }

        /// <summary>
        /// Points views load the scene file from the theme's rewards folder.
        /// </summary>
        public string ResolvePointsViewPath(string themeName)
        {
            return string.Format(PickPackRewardsPathFormat, themeName, "scene");
        }

        public string ResolveAlbumCompletePopupViewPath(string themeName)
        {
            return string.Format(PickPackPopupsPathFormat, themeName, "event_complete");
        }

        public string ResolveNarrativePopupViewPath(string themeName)
        {
            return string.Format(PickPackPopupsPathFormat, themeName, "intro");
        }

        /// <summary>
        /// Top, middle and bottom stage views are three separate minigame objects: stage_top,
        /// stage_middle and stage_bottom.
        /// </summary>
        public string ResolveTopStageViewPath(string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, "stage_top");
        }

        public string ResolveMiddleStageViewPath(string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, "stage_middle");
        }

        public string ResolveBottomStageViewPath(string themeName)
        {
            return string.Format(PickPackMinigamePathFormat, themeName, "stage_bottom");
        }
    }
}
