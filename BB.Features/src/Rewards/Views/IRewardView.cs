/*
 * Declares a reward view that one of its many As methods shapes to a kind of reward, each method
 * returning an IRewardView. Some take raw values, such as an amount with a TextModes value. Others
 * take the whole RewardModel, and some also take the RewardDestination where it is shown.
 * Configure instead takes any existing content view, with optional text and a RewardViewType.
 */
using BB.Assets;
using BB.Features.Views.Components;
using BB.Utils;
using Monosyne;
using BB.Features.Boosts.Models;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Features.PlayerTournament.Common;
using BB.Features.Joker;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Rewards.Views
{
    public interface IRewardView : IContentView
    {
        Size ElementSize { get; }
        IRewardView AsFrame(int id);
        IRewardView AsDauber(int id, Color color);
        IRewardView AsCollection(int id);
        /// <summary>
        /// The amount-based forms take a long amount together with a TextModes value.
        /// </summary>
        IRewardView AsXp(long amount, TextModes textMode);
        IRewardView AsDailyCoins(long amount, TextModes textMode);
        IRewardView AsCoins(long amount, TextModes textMode);
        IRewardView AsDailyCredits(long amount, TextModes textMode);
        IRewardView AsCredits(long amount, TextModes textMode);
        IRewardView AsTurnInBonus(long amount, TextModes textMode);
        IRewardView AsPowerUp(PowerUpType type, long amount, TextModes textMode);
        /// <summary>
        /// The boost form takes an expiration time in place of an amount and text mode.
        /// </summary>
        IRewardView AsBoost(BoostType type, long expirationTime);
        IRewardView AsRound(long amount, TextModes textMode);
        /// <summary>
        /// This form takes an amount and a mode id, but no TextModes.
        /// </summary>
        IRewardView AsFreeRoundPerMode(long amount,int modeId);
        /// <summary>
        /// The album sticker, chef ingredient, reward container and joker forms also take a
        /// RewardDestination.
        /// </summary>
        IRewardView AsAlbumSticker(RewardModel rewardModel, RewardDestination destination);
        IRewardView AsChefIngredient(RewardModel rewardModel, RewardDestination rewardDestination);
        IRewardView AsStars(long amount, TextModes textMode);
        IRewardView AsGemsCardsItems(long amount);
        IRewardView AsRewardContainer(RewardOptionsModel options, RewardDestination rewardDestination);
        /// <summary>
        /// The meta challenge and player tournament forms take ids and a points count rather than a
        /// model.
        /// </summary>
        IRewardView AsMetaChallenge(int metaChallengeId, int points);
        IRewardView AsPlayerTournament(int themeId, TournamentInflowType inflowType, int points);
        IRewardView AsJoker(int featureId, JokerFeatureType featureType, RewardDestination destination);
        IRewardView AsScratchCards(RewardModel rewardModel);
        IRewardView AsBlast(RewardModel rewardModel);
        IRewardView AsDice(RewardModel rewardModel);
        IRewardView AsColoring(RewardModel rewardModel);
        IRewardView AsPickPack(RewardModel rewardModel);
        /// <summary>
        /// The hidden objects and craft forms take a RewardType alongside the model.
        /// </summary>
        IRewardView AsHiddenObjects(RewardModel rewardModel,RewardType rewardType);
        IRewardView AsCraft(RewardModel rewardModel,RewardType rewardType);
        IRewardView AsPvp(RewardModel rewardModel);
        IRewardView AsPickCrab(RewardModel rewardModel);
        IRewardView AsCollectionPass(RewardModel rewardModel);
        /// <summary>
        /// The text defaults to empty and the type defaults to Short.
        /// </summary>
        void Configure(IContentView view, string text = "", RewardViewType type = RewardViewType.Short);
    }
}
