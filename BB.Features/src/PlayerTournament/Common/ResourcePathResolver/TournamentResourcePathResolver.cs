/*
 * Maps a theme id, plus a typed choice, to the path of one resource under that theme's folder in
 * dynamic/features/tournament/themes. Each method fills a format string with the theme id, and the
 * numbered templates also take an index. Methods that switch on an enum or a number throw
 * ArgumentOutOfRangeException for any value without a case. Only the badge path lives outside the
 * theme folder, keyed by badge id.
 */
namespace BB.Features.PlayerTournament.Common.ResourcePathResolver
{
    using System;

    /// <summary>
    /// Stateless; every method only formats strings, so one instance can serve any number of
    /// themes.
    /// </summary>
    public class TournamentResourcePathResolver : ITournamentResourcePathResolver
    {
        /// <summary>
        /// The two back_timer templates below are chosen by ResolveTimerBackViewPath according to
        /// the timer type.
        /// </summary>
        private const string BackTimerBackTimerPathFormat = "dynamic/features/tournament/themes/{0}/back_timer/backtimer.object";

        private const string BackTimerLongBackTimerPathFormat = "dynamic/features/tournament/themes/{0}/back_timer/back_timer_long.object";

        /// <summary>
        /// Full-screen background scene, returned by ResolveSplashBackgroundViewPath.
        /// </summary>
        private const string MainBgBackgroundPathFormat = "dynamic/features/tournament/themes/{0}/main_bg/background.object";


        /// <summary>
        /// Skins for the buttons folder, chosen by ResolveButtonViewPath; the two checkbox skins at
        /// the end of this group are not used there but by ResolveCheckBoxViewPath.
        /// </summary>
        private const string ButtonsCollectSkinPathFormat = "dynamic/features/tournament/themes/{0}/buttons/btn_collect_skin.object";

        private const string ButtonsForsureSkinPathFormat = "dynamic/features/tournament/themes/{0}/buttons/btn_forsure_skin.object";

        private const string ButtonsLetsBoogiePathFormat = "dynamic/features/tournament/themes/{0}/buttons/btn_lets_boogie.object";

        private const string ButtonsLetsDoItPathFormat = "dynamic/features/tournament/themes/{0}/buttons/btn_lets_do_it_skin.object";

        private const string ButtonsOkPathFormat = "dynamic/features/tournament/themes/{0}/buttons/btn_ok_skin.object";

        private const string ButtonsSeeMyRankPathFormat = "dynamic/features/tournament/themes/{0}/buttons/btn_see_my_rank_skin.object";

        private const string ButtonsClosePathFormat = "dynamic/features/tournament/themes/{0}/buttons/scene_close.object";

        private const string ButtonsRightOnPathFormat = "dynamic/features/tournament/themes/{0}/buttons/right_on.object";

        private const string ButtonsInfoPathFormat = "dynamic/features/tournament/themes/{0}/buttons/scene_info.object";

        private const string ButtonsSceneCheckboxOffPathFormat = "dynamic/features/tournament/themes/{0}/buttons/scene_checkbox_off_skin.object";

        private const string ButtonsSceneCheckboxOnPathFormat = "dynamic/features/tournament/themes/{0}/buttons/scene_checkbox_on_skin.object";


        /// <summary>
        /// The leaderboard place scenes; only places 1 to 3 have a scene.
        /// </summary>
        private const string OnePlacePathFormat = "dynamic/features/tournament/themes/{0}/places/one_place.object";

        private const string TwoPlacePathFormat = "dynamic/features/tournament/themes/{0}/places/two_place.object";

        private const string ThirdPlacePathFormat = "dynamic/features/tournament/themes/{0}/places/third_place.object";


        /// <summary>
        /// Row scenes: the first is used for the current user's row, the second for every other
        /// participant.
        /// </summary>
        private const string UserLineCurrentUserPathFormat = "dynamic/features/tournament/themes/{0}/user_line/user_scene.object";

        private const string UserLineOtherUserPathFormat = "dynamic/features/tournament/themes/{0}/user_line/other_user.object";


        /// <summary>
        /// Scroll scene and its background, returned by ResolveScrollPath and
        /// ResolveScrollBackgroundPath.
        /// </summary>
        private const string ScrollScenePathFormat = "dynamic/features/tournament/themes/{0}/scroll/scene.object";

        private const string ScrollScrollBgScenePathFormat = "dynamic/features/tournament/themes/{0}/scroll/scroll_bg.object";


        /// <summary>
        /// The four top_background scenes are chosen by ResolvePopupContentBackgroundViewPath.
        /// </summary>
        private const string TopBackgroundBalancePathFormat = "dynamic/features/tournament/themes/{0}/top_background/balance.object";

        private const string TopBackgroundLeaderboardPopupBackPathFormat = "dynamic/features/tournament/themes/{0}/top_background/leaderboard_popup_back.object";

        private const string TopBackgroundParticipantsPopupBackEffectsFlarePathFormat = "dynamic/features/tournament/themes/{0}/top_background/participant_popup_back_effects_flare.object";

        private const string TopBackgroundWinPopupBackEffectsFlarePathFormat = "dynamic/features/tournament/themes/{0}/top_background/win_popup_back_effects_flare.object";


        /// <summary>
        /// Board backgrounds: the first is used for popups with additional content, the second for
        /// simple popups.
        /// </summary>
        private const string BoardBackgroundScenePathFormat = "dynamic/features/tournament/themes/{0}/board_background/scene.object";

        private const string BoardBackgroundScenePopupPathFormat = "dynamic/features/tournament/themes/{0}/board_background/scene_popup.object";


        private const string SeparateLineScenePathFormat = "dynamic/features/tournament/themes/{0}/separate_line/scene.object";


        /// <summary>
        /// The bingo_inflow variant sits in its own folder under the theme root, not inside
        /// tournament_item.
        /// </summary>
        private const string TournamentItemScenePathFormat = "dynamic/features/tournament/themes/{0}/tournament_item/scene.object";

        private const string TournamentItemBingoInflowScenePathFormat = "dynamic/features/tournament/themes/{0}/bingo_inflow/tournament_item/scene.object";


        /// <summary>
        /// {1} is filled with 1, 2 or 3 by ResolveItemValuePath.
        /// </summary>
        private const string ItemValueItemValueNPathFormat = "dynamic/features/tournament/themes/{0}/item_value/item_value{1}.object";


        /// <summary>
        /// {1} is filled with 1, 2 or 3 by ResolvePaytableCardPath.
        /// </summary>
        private const string PaytableCardNPathFormat = "dynamic/features/tournament/themes/{0}/paytable/card{1}.object";

        private const string PaytableLineboxPathFormat = "dynamic/features/tournament/themes/{0}/paytable/linebox.object";

        /// <summary>
        /// Unlike the other templates, this file ends in .scene rather than .object.
        /// </summary>
        private const string ChestTooltipPathFormat = "dynamic/features/tournament/themes/{0}/tooltips/chest_tooltip.scene";

        /// <summary>
        /// EndDate selects the short back timer scene and LastTimeToReach selects the long one.
        /// </summary>
        public string ResolveTimerBackViewPath(int themeId, TournamentTimerType timerType)
        {
            switch (timerType)
            {
                case TournamentTimerType.EndDate:
                    return string.Format(BackTimerBackTimerPathFormat, themeId);
                case TournamentTimerType.LastTimeToReach:
                    return string.Format(BackTimerLongBackTimerPathFormat, themeId);
                default:
                    throw new ArgumentOutOfRangeException(nameof(timerType), timerType, null);
            }
        }

        /// <summary>
        /// Maps each button type to its skin scene; for example, Collect with themeId 4 gives
        /// ".../themes/4/buttons/btn_collect_skin.object". Any type without a case throws.
        /// </summary>
        public string ResolveButtonViewPath(int themeId, TournamentButtonType customButtonType)
        {
            switch (customButtonType)
            {
                case TournamentButtonType.Ok:
                    return string.Format(ButtonsOkPathFormat, themeId);
                case TournamentButtonType.Collect:
                    return string.Format(ButtonsCollectSkinPathFormat, themeId);
                case TournamentButtonType.ForSure:
                    return string.Format(ButtonsForsureSkinPathFormat, themeId);
                case TournamentButtonType.LetsBoogie:
                    return string.Format(ButtonsLetsBoogiePathFormat, themeId);
                case TournamentButtonType.LetsDoIt:
                    return string.Format(ButtonsLetsDoItPathFormat, themeId);
                case TournamentButtonType.SeeMyRank:
                    return string.Format(ButtonsSeeMyRankPathFormat, themeId);
                case TournamentButtonType.RightOn:
                    return string.Format(ButtonsRightOnPathFormat, themeId);
                case TournamentButtonType.InfoIcon:
                    return string.Format(ButtonsInfoPathFormat, themeId);
                case TournamentButtonType.CloseIcon:
                    return string.Format(ButtonsClosePathFormat, themeId);
                default:
                    throw new ArgumentOutOfRangeException(nameof(customButtonType), customButtonType, null);
            }
        }

        public string ResolveSplashBackgroundViewPath(int themeId)
        {
            return string.Format(MainBgBackgroundPathFormat, themeId);
        }

        /// <summary>
        /// Example: place 2 with themeId 5 gives ".../themes/5/places/two_place.object"; place 0 or
        /// 4 throws with the "Support only from 1st to 3rd places" message.
        /// </summary>
        public string ResolvePlaceViewPath(int themeId, int place)
        {
            switch (place)
            {
                case 1:
                    return string.Format(OnePlacePathFormat, themeId);
                case 2:
                    return string.Format(TwoPlacePathFormat, themeId);
                case 3:
                    return string.Format(ThirdPlacePathFormat, themeId);
                default:
                    throw new ArgumentOutOfRangeException(nameof(place), place, "Support only from 1st to 3rd places");
            }
        }

        /// <summary>
        /// A single flag selects the current user's row scene or the scene for other users.
        /// </summary>
        public string ResolveUserLineViewPath(int themeId, bool isCurrentUser)
        {
            return string.Format(isCurrentUser ? UserLineCurrentUserPathFormat : UserLineOtherUserPathFormat, themeId);
        }

        /// <summary>
        /// The format string is written inline here rather than kept as a constant, and the same is
        /// true for the facelift icon, logo, particle, sounds and badge paths.
        /// </summary>
        public string ResolveFeaturedDockIconPath(int themeId)
        {
            return string.Format("dynamic/features/tournament/themes/{0}/fd_icon/scene.object", themeId);
        }
        
        public string ResolveFeaturedDockIconFaceliftPath(int themeId)
        {
            return string.Format("dynamic/features/tournament/themes/{0}/fd_icon_facelift/scene.object", themeId);
        }

        public string ResolveScrollPath(int themeId)
        {
            return string.Format(ScrollScenePathFormat, themeId);
        }

        public string ResolveScrollBackgroundPath(int themeId)
        {
            return string.Format(ScrollScrollBgScenePathFormat, themeId);
        }

        /// <summary>
        /// A checked box uses the "on" skin and an unchecked box uses the "off" skin, both in the
        /// buttons folder.
        /// </summary>
        public string ResolveCheckBoxViewPath(int themeId, bool isChecked)
        {
            return string.Format(isChecked ? ButtonsSceneCheckboxOnPathFormat : ButtonsSceneCheckboxOffPathFormat, themeId);
        }

        /// <summary>
        /// Size maps to a file index: Small 1, Medium 2, Large 3. For example, Medium with themeId
        /// 3 gives ".../themes/3/item_value/item_value2.object".
        /// </summary>
        public string ResolveItemValuePath(int themeId, TournamentItemValueType itemValueType)
        {
            switch (itemValueType)
            {
                case TournamentItemValueType.Small:
                    return string.Format(ItemValueItemValueNPathFormat, themeId, 1);
                case TournamentItemValueType.Medium:
                    return string.Format(ItemValueItemValueNPathFormat, themeId, 2);
                case TournamentItemValueType.Large:
                    return string.Format(ItemValueItemValueNPathFormat, themeId, 3);
                default:
                    throw new ArgumentOutOfRangeException(nameof(itemValueType), itemValueType, null);
            }
        }

        /// <summary>
        /// Same logo scene that TournamentResourceLoader lists for download.
        /// </summary>
        public string ResolveLogoPath(int themeId)
        {
            return string.Format("dynamic/features/tournament/themes/{0}/logo/scene.object", themeId);
        }

        public string ResolveParticlePath(int themeId)
        {
            return string.Format("dynamic/features/tournament/themes/{0}/particle/scene.object", themeId);
        }

        /// <summary>
        /// Card type maps to a file index: BingoPreview 1, TournamentInfo 2, TournamentPrize 3.
        /// </summary>
        public string ResolvePaytableCardPath(int themeId, TournamentPaytableCardType paytableCardType)
        {
            switch (paytableCardType)
            {
                case TournamentPaytableCardType.BingoPreview:
                    return string.Format(PaytableCardNPathFormat, themeId, 1);
                case TournamentPaytableCardType.TournamentInfo:
                    return string.Format(PaytableCardNPathFormat, themeId, 2);
                case TournamentPaytableCardType.TournamentPrize:
                    return string.Format(PaytableCardNPathFormat, themeId, 3);
                default:
                    throw new ArgumentOutOfRangeException(nameof(paytableCardType), paytableCardType, null);
            }
        }

        public string ResolvePaytableLineboxPath(int themeId)
        {
            return string.Format(PaytableLineboxPathFormat, themeId);
        }

        /// <summary>
        /// BalanceBackground maps to balance, DefaultWithTopBackground to leaderboard_popup_back,
        /// GlowBackground to the participant flare, and HighGlowBackground to the win flare.
        /// </summary>
        public string ResolvePopupContentBackgroundViewPath(int themeId, TournamentPopupContentType popupContentType)
        {
            switch (popupContentType)
            {
                case TournamentPopupContentType.BalanceBackground:
                    return string.Format(TopBackgroundBalancePathFormat, themeId);
                case TournamentPopupContentType.DefaultWithTopBackground:
                    return string.Format(TopBackgroundLeaderboardPopupBackPathFormat, themeId);
                case TournamentPopupContentType.GlowBackground:
                    return string.Format(TopBackgroundParticipantsPopupBackEffectsFlarePathFormat, themeId);
                case TournamentPopupContentType.HighGlowBackground:
                    return string.Format(TopBackgroundWinPopupBackEffectsFlarePathFormat, themeId);
                default:
                    throw new ArgumentOutOfRangeException(nameof(popupContentType), popupContentType, null);
            }
        }

        /// <summary>
        /// Simple uses scene_popup.object, while WithAdditional uses the plain board scene.
        /// </summary>
        public string ResolvePopupBackgroundViewPath(int themeId, TournamentPopupType popupType)
        {
            switch (popupType)
            {
                case TournamentPopupType.Simple:
                    return string.Format(BoardBackgroundScenePopupPathFormat, themeId);
                case TournamentPopupType.WithAdditional:
                    return string.Format(BoardBackgroundScenePathFormat, themeId);
                default:
                    throw new ArgumentOutOfRangeException(nameof(popupType), popupType, null);
            }
        }

        /// <summary>
        /// Returns the chest tooltip scene, the one path with a .scene extension.
        /// </summary>
        public string ResolveChestTooltipPath(int themeId)
        {
            return string.Format(ChestTooltipPathFormat, themeId);
        }

        public string ResolveSeparateLineViewPath(int themeId)
        {
            return string.Format(SeparateLineScenePathFormat, themeId);
        }

        /// <summary>
        /// DaubToCollect uses the regular tournament_item scene and Bingos uses the bingo_inflow
        /// copy; any other inflow type throws. TournamentRewardViewFactory relies on this method.
        /// </summary>
        public string ResolveTournamentItemViewPath(int themeId, TournamentInflowType inflowType)
        {
            switch (inflowType)
            {
                case TournamentInflowType.DaubToCollect:
                    return string.Format(TournamentItemScenePathFormat, themeId);
                case TournamentInflowType.Bingos:
                    return string.Format(TournamentItemBingoInflowScenePathFormat, themeId);
                default:
                    throw new ArgumentOutOfRangeException(nameof(inflowType), inflowType, null);
            }
        }

        /// <summary>
        /// Same sound object that TournamentResourceLoader lists for download.
        /// </summary>
        public string ResolveTournamentSoundsPath(int themeId)
        {
            return string.Format("dynamic/features/tournament/themes/{0}/sounds/sound.object", themeId);
        }

        /// <summary>
        /// Takes no theme id; badges are addressed only by their own id.
        /// </summary>
        public string ResolveBadgeViewPath(int badgeId)
        {
            return string.Format("dynamic/features/tournament/badges/{0}/scene.object", badgeId);
        }
    }
}
