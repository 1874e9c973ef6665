/*
 * Creates the reward views the round summary shows or flies. Double, currency, rank and amount
 * views come straight from the UI factory, while chef ingredient and collection views are handed
 * to their own factories. Fly-reward views are created first and then put into the state that
 * matches the reward, and currency views can also receive extra subtype content. Collection
 * creation keeps the validation behaviour of the collection factory, so callers must handle its
 * false or empty result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Chef.External.RoomModule.RoundSummary;
using BB.Features.Chef.External.RoomModule.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using Core;
using Monosyne.Renderers;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common
{
    internal class RoundSummaryRewardItemsFactory : IRoundSummaryRewardItemsFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRoundSummaryChefIngredientRewardsFactory _chefIngredientRewardsFactory;
        private readonly ICollectionFlyRewardViewFactory _collectionFlyRewardViewFactory;
        
        public RoundSummaryRewardItemsFactory(IUiFactory uiFactory, IRewardViewFactory rewardViewFactory,
                                              IRoundSummaryChefIngredientRewardsFactory chefIngredientRewardsFactory,
                                              ICollectionFlyRewardViewFactory collectionFlyRewardViewFactory)
        {
            _uiFactory = uiFactory;
            _rewardViewFactory = rewardViewFactory;
            _chefIngredientRewardsFactory = chefIngredientRewardsFactory;
            _collectionFlyRewardViewFactory = collectionFlyRewardViewFactory;
        }
        
        /// <summary>
        /// A plain fly-reward view switched into its double state, with isSmall passed through
        /// unchanged.
        /// </summary>
        public IFlyRewardView CreateDoubleRewardView(bool isSmall)
        {
            var view = _uiFactory.Create<IFlyRewardView>();
            view.SetDoubleState(isSmall);
            return view;
        }

        public Task<OperationResult<IChefIngredientsView>> CreateChefIngredientRewardViewAsync(IReadOnlyList<RewardModel> models,
                                                                                              CancellationToken cancellationToken)
        {
            // Delegates directly, so cancellation and failure reporting are whatever the chef
            // ingredient factory does.
            return _chefIngredientRewardsFactory.CreateIngredientsViewAsync(models, cancellationToken);
        }
        
        /// <summary>
        /// The default subTypeId of -1 means no extra content, so the view only gets the state for
        /// rewardType.
        /// </summary>
        public IFlyRewardView CreateCurrencyRewardView(RewardType rewardType, int subTypeId = -1)
        {
            var flyRewardView = _uiFactory.Create<IFlyRewardView>();
            flyRewardView.ChangeStateByRewardId(rewardType);

            if (subTypeId != -1)
            {
                // For any other subTypeId, content with that id is always created as
                // RewardType.Currency, whatever rewardType was passed. It is added into the fly
                // view's content scaled with StretchMode.Fit, and Reset runs only after the
                // content is in place.
                var currencyOptions = new Options()
                {
                    Id = subTypeId
                };
                var content = _rewardViewFactory.Create(RewardType.Currency, currencyOptions);
                flyRewardView.Content.AddWithScaling(content, StretchMode.Fit);
                flyRewardView.Reset();
            }

            return flyRewardView;
        }

        /// <summary>
        /// The place number goes to SetPlaceState as given, with no range check here.
        /// </summary>
        public IFlyRewardView CreateRankRewardView(int place)
        {
            var view = _uiFactory.Create<IFlyRewardView>();
            view.SetPlaceState(place);
            return view;
        }
        
        /// <summary>
        /// Returns false and a null view when any validator rejects the item.
        /// </summary>
        public bool TryCreateCollectionRewardView(CollectionFlyRewardParameters parameters, out ICollectionFlyRewardView view)
        {
            return _collectionFlyRewardViewFactory.TryCreate(parameters, out view);
        }

        /// <summary>
        /// Returns the collection factory's async result unchanged, including its empty result on
        /// rejection or cancellation.
        /// </summary>
        public Task<OperationResult<ICollectionFlyRewardView>> CreateCollectionRewardViewAsync(CollectionFlyRewardParameters parameters, CancellationToken token)
        {
            return _collectionFlyRewardViewFactory.CreateAsync(parameters, token);
        }

        public IRewardAmountView CreateRewardAmountView()
        {
            return _uiFactory.Create<IRewardAmountView>();
        }
    }
}
