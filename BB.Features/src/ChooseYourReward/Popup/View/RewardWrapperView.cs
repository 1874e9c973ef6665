/*
 * Wraps one reward skin node. A click on its reward button is re-raised as Clicked, and on request
 * its state holder switches to the reveal state.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.ChooseYourReward.Popup.View
{
    internal class RewardWrapperView : UiControl, IRewardWrapperView
    {
        private readonly IControlComponentHolder _states;
        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check.
        /// </summary>
        public event Action Clicked = () => { };

        public RewardWrapperView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _states = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_skin_states");

            var revealBtn = rootNode.FindByIdAndVerify<AbstractButtonNode>("reward_btn");
            revealBtn.Clicked += () => Clicked();
        }

        public Task ShowRevealAnimationAsync()
        {
            // The null is cast to string to pick that overload of ToStateAsync.
            return _states.ToStateAsync("reveal", (string) null);
        }
    }
}
