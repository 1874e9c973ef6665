/*
 * Top-level memory scatter game view. When a model arrives, any completion reward is drawn into
 * the "grand_prize_placeholder" node through the reward view factory, and only then does base
 * setup run. Round views and the widgets provider receive the same lazily created rewards node
 * provider instance, so round outros and the prize widget build reward nodes through one provider.
 */
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.Rewards;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Info;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Widgets;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views
{
    internal class MemoryScatterView : ScatterPickGameView, IMemoryScatterView
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ISlotViewsFactory _slotViewsFactory;
        /// <summary>
        /// Not set in the constructor; it is created on first use by GetRewardsNodeProvider and
        /// reused afterwards.
        /// </summary>
        private MemoryRewardsNodeProvider _rewardsNodeProvider;

        public MemoryScatterView(ContainerNode root, IHierarchicContentManager contentManager,
            ICommonSounds commonSounds, IRewardViewFactory rewardViewFactory, ISlotViewsFactory slotViewsFactory)
            : base(root, contentManager, commonSounds)
        {
            _rewardViewFactory = rewardViewFactory;
            _slotViewsFactory = slotViewsFactory;
        }

        public override IPickGameView WithModel(PickGameModel model)
        {
            // A null completion reward leaves the grand prize placeholder empty.
            if (model.CompletionReward is not null)
            {
                var mainPrizeNode =  Content.FindById<ContainerNode>("grand_prize_placeholder");
                
                // The reward view type is chosen from the raw reward type, and the view is sized
                // to the placeholder's bounds.
                var item = _rewardViewFactory.Create(model.CompletionReward.RawModel.Type,
                    new Options
                    {
                        Size = mainPrizeNode.BoundingRect.Size(),
                        Id = model.CompletionReward.Id,
                        Amount = model.CompletionReward.DisplayAmount
                    });

                mainPrizeNode.AddChild(item);
            }

            return base.WithModel(model);
        }

        protected override IPickGameRoundView CreateRoundView(PickGameRoundModel model)
            => new MemoryScatterRoundView(NodesProvider.GetRoundContainer(model.Index), this, NodesProvider, WidgetsProvider, GetRewardsNodeProvider())
                .WithModel(model);

        protected override IPickGameWidgetsProvider CreateWidgetsProvider()
            => new MemoryScatterWidgetProvider(NodesProvider, Content, Pulse, GetRewardsNodeProvider());

        /// <summary>
        /// The ??= assignment creates the provider only once. Its factories are passed as lambdas
        /// over the injected fields.
        /// </summary>
        private MemoryRewardsNodeProvider GetRewardsNodeProvider()
            => _rewardsNodeProvider ??= new MemoryRewardsNodeProvider(_rootNode.Game, () => _rewardViewFactory, () => _slotViewsFactory);
    }
}
