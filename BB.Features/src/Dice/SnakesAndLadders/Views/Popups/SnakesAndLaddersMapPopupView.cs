/*
 * Map popup that lists the event's missions with their rewards and marks progress along them.
 * Missions are found by the "mission_{0}" id pattern twice: once as nodes whose "rewards_cont"
 * child is wrapped as a rewards component, and once as state holders. The missions before the
 * current one are set "completed" and the current one "current". Show and hide play the "play" and
 * "hide" states of "popup_states" and return awaitable tasks.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.SnakesAndLadders.Views.Popups
{
    internal class SnakesAndLaddersMapPopupView : Popup<Unit>, ISnakesAndLaddersMapPopupView
    {
        /// <summary>
        /// One holder per mission, from the same id pattern as RewardsComponents, so index i in
        /// both arrays refers to node "mission_i".
        /// </summary>
        private readonly IControlComponentHolder[] _missions;
        private readonly IControlComponentHolder _popupStates;
        
        public SnakesAndLaddersMapPopupView(
            [NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindById<IControlComponentHolder>("popup_states");
            // Each mission node's "rewards_cont" child is wrapped as a rewards component.
            RewardsComponents = _rootNode.FindByIndexFormat<AbstractNode>("mission_{0}")
                .Select(n => n.FindAndWrapWithRewardsComponent("rewards_cont"))
                .ToArray();
            _missions = _rootNode.FindByIndexFormat<IControlComponentHolder>("mission_{0}").ToArray();
            
            // A display-mode behaviour for the "scale_pbar" node, given two paired value arrays,
            // is attached to the root and registered with AddOwnership so the popup holds it.
            AddOwnership(rootNode.AddDisplayModeChangedBehavior(new ProgressBarValueFromScaleBehavior(
                new[] { 0f, 1f },
                new[] { 1.3333334f, 1.7786666f },
                "scale_pbar")));

            
            HandleCloseButton(rootNode.FindById<AbstractButtonNode>("close_btn"));
        }

        #region SnakesAndLaddersMapPopup

        public IRewardsComponent[] RewardsComponents { get; }
        
        /// <summary>
        /// Example: index 2 sets missions 0 and 1 to "completed" and 2 to "current"; missions after
        /// the index keep their state. The index must be from 0 to the mission count minus 1, or
        /// the array access throws.
        /// </summary>
        public void SetCurrentMission(int currentMissionIndex)
        {
            for (var i = 0; i < currentMissionIndex; ++i)
            {
                _missions[i].ToState("completed");
            }
            _missions[currentMissionIndex].ToState("current");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("play");
        }

	    #endregion //SnakesAndLaddersMapPopup
    }
}
