/*
 * Summary view for a Doors win. It shows the credit amount and switches the item_summary node
 * between its show and hide states. The node's credit_update event is forwarded as CreditsReached,
 * which DoorsWinState awaits. It also gives fixed placeholder points for fly reward animations,
 * and hosts the reward container view under the announce placeholder.
 */
using System;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Doors.RoundSummary.Views
{
    internal class DoorsSummaryWinView : RoundSummaryPartialViewBase, IDoorsSummaryWinView
    {
        private readonly AbstractTextRendererNode _valueTextNode;
        private readonly IControlComponentHolder _animationNode;
        private readonly FlyRewardPointsComponent _flyRewardPointsComponent;

        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers does not throw.
        /// </summary>
        public event Action CreditsReached = () => { };
        

        public DoorsSummaryWinView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _valueTextNode = _rootNode.FindById<AbstractTextRendererNode>("value_big_win");
            _animationNode = _rootNode.FindById<IControlComponentHolder>("item_summary");
            _flyRewardPointsComponent = new FlyRewardPointsComponent(rootNode);
            // An animation event on the summary node signals the moment the credits arrive.
            _rootNode
                .FindById<ContainerNode>("item_summary")
                .AddEventHandler("credit_update", OnCreditsReached);
        }

        public void SetCreditsAmountReward(long value)
        {
            _valueTextNode.SetText(value.ToCommaSeparatedString());
        }

        public Task ShowCreditsRewardAsync()
        {
            return _animationNode.ToStateAsync("show");
        }

        public Task HideCreditsRewardAsync()
        {
            return _animationNode.ToStateAsync("hide_credit");
        }

        public async Task ShowChestRewardAsync(IFramePulse framePulse, System.Threading.CancellationToken cancellationToken)
        {
            // Unlike the other state changes, this one runs through an action driven by the given
            // frame pulse and token.
            await ActionUtils.StartActionAsync(_animationNode.ChangeStateAndWait("show_chest"), framePulse, cancellationToken);
        }

        public Task HideChestWithDoorAsync()
        {
            return _animationNode.ToStateAsync("hide_chest");
        }

        public Task HideCreditWithDoorAsync()
        {
            return _animationNode.ToStateAsync("hide_credit_with_door");
        }

        public Task HideDoorAsync()
        {
            return _animationNode.ToStateAsync("hide_door");
        }

        /// <summary>
        /// The reward type is ignored; every reward starts from the same placeholder.
        /// </summary>
        public bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point)
        {
            return _flyRewardPointsComponent.TryCalculateLocalToWorldRewardPoint("start_placeholder", out point);
        }

        public bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point)
        {
            return _flyRewardPointsComponent.TryCalculateLocalToWorldRewardPoint("anounce_placeholder", out point);
        }

        /// <summary>
        /// The child is added to the same node whose position TryGetFlyRewardAnouncePoint returns.
        /// </summary>
        public void SetStateRewardView(IContentView view)
        {
            _rootNode.FindById<ContainerNode>("anounce_placeholder").AddChild(view);
        }

        private void OnCreditsReached(Monosyne.Events.Event obj)
        {
            CreditsReached();
        }
    }
}
