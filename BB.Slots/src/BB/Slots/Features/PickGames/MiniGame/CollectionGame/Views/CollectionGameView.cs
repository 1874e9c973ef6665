/*
 * Main view of the collection mini-game, built on the mini pick-game view. It creates the
 * collection-specific round views and widgets. It shows the completion screen by placing a frame
 * node into the reward placeholder, writing the coin reward, and moving the first round's
 * container to its collection_complete state. The collect button reports Share or Default through
 * CompleteCollectButtonClicked.
 */
using System;
using System.Linq;
using BB.Features.Assets.Common;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.MiniGame.Common.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

namespace BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views
{
    internal class CollectionGameView : MiniPickGameView, ICollectionGameView
    {
        private readonly ContainerNode _rewardPlaceholder;
        private readonly AbstractTextRendererNode _completeRewardText;
        private readonly ControlNode _shareCompleteContainer;

        /// <summary>
        /// Starts with an empty handler, so invoking it needs no null check.
        /// </summary>
        public event Action<PickGameEndResult> CompleteCollectButtonClicked = _ => { };

        public CollectionGameView(ContainerNode root, IHierarchicContentManager contentManager, ICommonSounds commonSounds)
            : base(root, contentManager, commonSounds)
        {
            _rewardPlaceholder = root.FindById<ContainerNode>("reward_placeholder");
            _completeRewardText = root.FindById<AbstractTextRendererNode>("tf_complete_reward");
            _shareCompleteContainer = root.FindById<ControlNode>("cb_share_complete_collection");
            // The first checkbox under the share container is captured once, and the click handler
            // reads its state at click time.
            var shareCompleteCheckBox = _shareCompleteContainer.FindByType<Monosyne.Scene.V3.Widgets.CheckBoxNode>().First();
            root.FindById<ButtonNode>("btn_complete_collection_collect").Clicked +=
                () => CompleteCollectButtonClicked(shareCompleteCheckBox.Visible && shareCompleteCheckBox.Checked
                    ? PickGameEndResult.Share
                    : PickGameEndResult.Default);
        }

        public Size FrameSize => _rewardPlaceholder.BoundingRect.Size();

        protected override IPickGameRoundView CreateRoundView(PickGameRoundModel model)
        {
            return new CollectionGameRoundView(NodesProvider.GetRoundContainer(model.Index), this, NodesProvider,
                WidgetsProvider).WithModel(model);
        }

        protected override IPickGameWidgetsProvider CreateWidgetsProvider() 
            => new Widgets.CollectionGameWidgetsProvider(NodesProvider, Content, Pulse);

        public void ShowCollectionCompleteScreen(int coinsReward, AbstractNode frame, bool isShareAvailable)
        {
            _shareCompleteContainer.ToState(isShareAvailable ? "show" : "default");
            _rewardPlaceholder.AddChild(frame);
            _completeRewardText.ChangeText(coinsReward.ToCommaSeparatedString());
            // Only the first round's container is switched, so at least one round must exist,
            // because First throws on an empty sequence.
            Rounds.First().Container.ToState("collection_complete");
        }
    }
}
