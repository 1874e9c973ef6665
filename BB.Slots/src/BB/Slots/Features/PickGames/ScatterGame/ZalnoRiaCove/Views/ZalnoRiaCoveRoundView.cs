/*
 * Round view for Zalno Ria Cove. When the outro starts, it places an outlined collection item in
 * the itemPh container if the initial state holds any collection item rewards. It then picks the
 * outro event from the last playable pick's result, the sharing flag and that reward flag. That
 * event is sent as both a common and a specific event, and the outro completes when both finish.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Builders;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Views
{
    internal class ZalnoRiaCoveRoundView : PickGameRoundView
    {
        protected readonly ICollectionItemBuilder _collectionItemBuilder;
        private readonly ContainerNode _collectionItemContainer;

        public ZalnoRiaCoveRoundView(ControlNode container, IEventSender rootEventSender, IPickGameNodesProvider nodesProvider, IPickGameWidgetsProvider widgetsProvider, ICollectionItemBuilder collectionItemBuilder)
            : base(container, rootEventSender, nodesProvider, widgetsProvider)
        {
            _collectionItemContainer = container.FindById<ContainerNode>("itemPh");
            _collectionItemBuilder = collectionItemBuilder;
        }

        public override Task ShowOutroAsync(bool canShare)
        {
            var collectionItemRewards = Model.InitialState.GetCollectionItemRewards();
            var hasCollectionItemReward = !collectionItemRewards.IsNullOrEmpty();
            if (hasCollectionItemReward)
            {
                // Only the first collection reward is shown, even when several are present.
                var reward = collectionItemRewards.First();
                // WithOutline comes right before Build because the builder applies an outline to
                // one build only.
                var collectionItem = _collectionItemBuilder.WithOutline(Monosyne.Color.White, 3).Build(reward.RawModel.ItemId, _collectionItemContainer.BoundingRect.Size());
                _collectionItemContainer.AddChild(collectionItem);
            }
            var eventName = CommonEventNames.GetSharingDefinedOutroEventName(Model.LastPlayablePick.AfterPickDelta.Result, canShare, hasCollectionItemReward);

            // Both events are sent at once, and the returned task completes only after both have
            // finished.
            return Task.WhenAll(SendCommonEventAsync(eventName), SendSpecificDualEventAsync(eventName));
        }
    }
}
