/*
 * Chooses how to render a wheel-of-offers reward. Collection and boost rewards come straight from
 * the shared reward view factory. Every other type is placed inside a wheel item frame loaded from
 * a builtin asset. The returned view is either the reward view itself or, for that last group, the
 * wrapping item view.
 */
using BB.Assets;
using BB.Features.Badges.Views;
using BB.Features.Boosts.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Views;
using BB.Features.WheelOfOffers.Views;

using Monosyne;

namespace BB.Features.WheelOfOffers.Utils
{
    public class WheelOfOffersRewardsViewFactory : IWheelOfOffersRewardsViewFactory
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IUiFactory _uiFactory;

        public WheelOfOffersRewardsViewFactory(
            IRewardViewFactory rewardViewFactory,
            IUiFactory uiFactory)
        {
            _rewardViewFactory = rewardViewFactory;
            _uiFactory = uiFactory;
        }

        /// <summary>
        /// isCustomCentering reaches only collection views. Amount is passed as the amount for
        /// collections and as the expiration time for boosts.
        /// </summary>
        public IContentView Create(RewardModel rewardModel, Size size, bool isCustomCentering = false)
        {
            IContentView resultView = null;
            if (rewardModel.Type == RewardType.Collection || rewardModel.Type == RewardType.DynamicCollection)
            {
                resultView = _rewardViewFactory.Create(
                    rewardModel.Type,
                    new Options
                    {
                        Id = rewardModel.ItemId,
                        Size = size,
                        Amount = rewardModel.Amount,
                        IsCustomCentering = isCustomCentering,
                    });
            }
            else if (System.Enum.IsDefined(typeof(BoostType), (BoostType) rewardModel.Type))
            {
                // A reward counts as a boost when its numeric type value is a defined BoostType
                // value. The created view is then cast to IBoostBadgeView, which throws if the
                // factory returned another view type.
                resultView = _rewardViewFactory.Create(rewardModel.Type, new Options
                {
                    Id = rewardModel.ItemId,
                    Size = size,
                    ExpirationTime = rewardModel.Amount,
                });

                ((IBoostBadgeView) resultView).BackStyle = BoostBackgroundStyleType.Normal;
            }
            else
            {
                var itemView = _uiFactory.Create<IWheelRewardItemView>("builtin/features/woo/item_base.object", true);

                if (rewardModel.Type == RewardType.BingoRound)
                {
                    // Bingo rounds use a fixed badge asset instead of the factory, so size is not
                    // applied to them.
                    resultView = _uiFactory.Create<IRewardItemContentView>("builtin/features/badges/free_round/badge_free_round_woo.object", true);
                }
                else
                {
                    resultView = _rewardViewFactory.Create(rewardModel.Type, new Options
                    {
                        Id = rewardModel.ItemId,
                        Size = size,
                    });
                }

                itemView.SetContent(resultView);

                return itemView;
            }

            return resultView;
        }
    }
}
