/*
 * Shows reward icons in indexed placeholders on the bee summary, plays the summary show
 * transition, and turns the scene's start_fly event into RewardAnimationStarted. Placeholders are
 * collected once, in index order, when the view is built.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
    internal class BeeRewardContainersStateView : RoundSummaryPartialViewBase, IBeeRewardContainersStateView
    {
        /// <summary>
        /// Starts with an empty delegate, so the scene handler can raise it even when nothing has
        /// subscribed.
        /// </summary>
        public event Action RewardAnimationStarted = delegate { };
    
        private readonly IControlComponentHolder _winStates;
        private readonly IControlComponentHolder _boostStates;
        private readonly System.Collections.Generic.List<ContainerNode> _rewardPlaceholders;
        
        public BeeRewardContainersStateView(ContainerNode rootNode,
                                       IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _winStates = _rootNode.FindById<IControlComponentHolder>("summary");
            _boostStates = rootNode.FindById<IControlComponentHolder>("promo_summary");
            _rewardPlaceholders = _rootNode.FindByIndexFormat<ContainerNode>("icon_item_{0}").ToList();
            // The same summary id is looked up again, as a container node, to hook the start_fly
            // event.
            _rootNode.FindById<ContainerNode>("summary")
                     .AddEventHandler("start_fly",
                                      e => RewardAnimationStarted());
        }

        public void SetReward(int rewardIndex, BB.Assets.IContentView rewardView)
        {
            // rewardIndex is a list index. A value at or beyond the number of placeholders found
            // throws ArgumentOutOfRangeException.
            _rewardPlaceholders[rewardIndex].AddChild(rewardView);
        }

        public void SetFastModeState()
        {
            _boostStates.ToState("on");
        }

        public Task ShowWinAsync()
        {
            return _winStates.ToStateAsync("show");
        }
    }
}
