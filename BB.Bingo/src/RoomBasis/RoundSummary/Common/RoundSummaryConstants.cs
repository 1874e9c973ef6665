/*
 * Shared tuning values and scene identifiers for the round summary screen. It holds animation
 * timings, reward scale factors, fade coefficients, the node and placeholder ids looked up in the
 * views, state and animation names, format templates for on-screen text, and the medal reward
 * types treated as map milestones.
 */
using BB.Features.Models.Rewards;
using Monosyne;

namespace BB.Bingo.RoomBasis.RoundSummary.Common
{
    internal class RoundSummaryConstants
    {
        /// <summary>
        /// Duration values; those whose names end in Ms are in milliseconds.
        /// </summary>
        public const int FadeInDuration = 700;
        /// <summary>
        /// Scale factors that double (2x) or quadruple (4x) a reward's size on both axes.
        /// </summary>
        public static readonly Vector2D DoubleRewardScaleCoef = new Vector2D(2f, 2f);
        public static readonly Vector2D RankRewardScaleCoef = new Vector2D(4f, 4f);
        public const int FadeOutDuration = 1000;
        /// <summary>
        /// Fade coefficients run from 0 at the start of the pop-up fade to 1; the prize pop-up uses
        /// 0.5.
        /// </summary>
        public const float RsPopUpFadeInitialCoefficient = 0f;
        public const float RsPopUpFadeCoefficient = 1f;
        public const float PrizePopUpFadeCoeficient = 0.5f;
        public const int DoubleFlyDelayMs = 1000;
        public const int FlyRewardDurationMs = 350;
        public const int BlinkRewardTimeMs = 350;
        public const int FlyRewardRotateAngle = -360;
        public const int ShowingRewardsDelayMs = 120;
        public const int ShowingCardRewardsDelayMs = 550;
        /// <summary>
        /// Compared with place numbers as a long.
        /// </summary>
        public const long MinTopPlaceNumber = 3;
        /// <summary>
        /// Minimum and maximum bounds for the delay before the won collection is shown, 350 to 670
        /// ms.
        /// </summary>
        public const int MinShowWonCollectionDelayMs = 350;
        public const int MaxShowWonCollectionDelayMs = 670;
        public const int AnnounceRewardDurationMs = 350;
        public const int AnnounceRewardShowDelayMs = 670;
        public const int AnnounceAlbumShowDelayMs = 3000;
        public const int AnnonceRotateRewardTimeMs = 350;
        public const string DefaultRewardPlaceholderId = "item_ph";
        /// <summary>
        /// Expression-bodied, so each access creates a new Color; the same holds for
        /// ItemsWonSpacings.
        /// </summary>
        public static Monosyne.Color OpenedCardColor => new Monosyne.Color(255, 140, 0);
        /// <summary>
        /// Formatted with a name in place of {0}, so a value "x" gives "x_card_show" or
        /// "x_card_hide".
        /// </summary>
        public const string ShowCardsAnimationNameTemplate = "{0}_card_show";
        public const string HideCardsAnimationNameTemplate = "{0}_card_hide";
        public static Monosyne.Vector2D ItemsWonSpacings => new Monosyne.Vector2D(10f, 10f);
        /// <summary>
        /// Five medal reward types, all of them city medals.
        /// </summary>
        public static RewardType[] MapMilestoneRewardTypes = new RewardType[5]
        {
            RewardType.MedalCitiesRob,
            RewardType.MedalCitiesBlackjack,
            RewardType.MedalCitiesNeon,
            RewardType.MedalCitiesWhiteRut,
            RewardType.MedalCitiesWest
        };
        public const string HideRankAnimationName = "place_hide";
        public const string ShowRankAnimationName = "place_show";
        public const string CollectionCardrevealAnimationName = "coll_card_reveal";
        /// <summary>
        /// With 2, this gives "places_2".
        /// </summary>
        public const string RunkPlacesStateNameTemplate = "places_{0}";
        /// <summary>
        /// With 10, this gives "New round starts in 10 seconds!".
        /// </summary>
        public const string RoundTimerTextTemplate = "New round starts in {0} seconds!";
        /// <summary>
        /// Singular and plural labels for the items-won caption.
        /// </summary>
        public const string ItemWonText = "Item won";
        public const string ItemsWonText = "Items won";
        public const string DefaultRewardTextTemplate = "{0}";
        public const string PlaceNumberTextId = "place_num_text";
        /// <summary>
        /// With 5, this gives "5th"; PlaceNumberTopTemplate with 2 gives "place_2".
        /// </summary>
        public const string PlaceNumberTextTemplate = "{0}th";
        public const string PlaceNumberTopTemplate = "place_{0}";
        public const string PlaceOtherState = "other";
        /// <summary>
        /// Ids of the room-experience reward sources: card, chest, bingo and achievement.
        /// </summary>
        public const string CardRoomXpRewardId = "card";
        public const string ChestRoomXpRewardId = "chest";
        public const string BingoRoomXpRewardId = "bingo";
        public const string AchievementRoomXpRewardId = "achievement";
        public const string CollectionPlaceholderId = "collection_ph";
        public const string StartRewardFlyPlaceholderId = "start_placeholder";
        public const string AnnounceRewardPlaceholderId = "anounce_placeholder";
        public const string RewardsCounterId = "counter_states";
        public const string RewardsCounterLabelId = "counter_txt";
        /// <summary>
        /// Three won items are laid out per row.
        /// </summary>
        public const int ItemsWonCountInRow = 3;
        /// <summary>
        /// Timer lengths with and without share buttons, 4000 and 1000 ms.
        /// </summary>
        public const int ShareButtonsTimerMs = 4000;
        public const int WithoutShareTimerMs = 1000;
        public const int CollectionDelayForSeriesCitiesTimerMs = 3000;
        public const int FadeCityMusicVolumeDurationMs = 500;
    }
}
