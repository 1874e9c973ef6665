/*
 * A single milestone reward button with a tooltip and a rewards display. A click raises
 * MilestoneClicked, toggles the tooltip, then raises GiftViewed, in that order. HighlightAsync and
 * FlyAsync animate the button by moving it to the "before_fly" and "fly" states. Disposal unhooks
 * the click handler and disposes the tooltip before the base cleanup runs.
 */
using System;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Resources.Remote;
using BB.Features.Views.Components;
using Monosyne;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;
using BB.Assets.Download;
using Monosyne.Scene.Components;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Milestones
{
    internal class ChefSpecialDishMilestoneView : UiControl, IChefSpecialDishMilestoneView
    {
        private readonly TooltipComponent _tooltip;
        private readonly AbstractButtonNode _button;

        public IRewardsComponent RewardsComponent { get; }

        public ChefSpecialDishMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
            : base(rootNode, contentManager)
        {
            _button = rootNode.FindByIdAndVerify<AbstractButtonNode>("reward_btn");
            _button.Clicked += OnButtonClicked;

            ControlNode toolTipControl = rootNode.FindByIdAndVerify<ControlNode>("milestone_tooltip");
            ContainerNode tooltipComponentContainer = rootNode.FindByIdAndVerify<ContainerNode>("tooltip_container");

            const string StartStateName = "show";
            const string EndStateName = "hide";
            const bool hideFadeOut = false;

            // The tooltip shows with the "show" state and hides with "hide", without fade-out. It
            // gets IsTouchAllowed as its touch check, which returns false for points on the
            // button.
            _tooltip = new TooltipComponent(inputManager, tooltipComponentContainer, toolTipControl, IsTouchAllowed, null, null, hideFadeOut, StartStateName, EndStateName, false);

            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
            // This milestone's rewards expand downward.
            RewardsComponent.RewardsExpandingDirection = Direction.Down;
        }

        /// <summary>
        /// Both events start with an empty handler, so OnButtonClicked can invoke them without a
        /// null check even when nobody has subscribed.
        /// </summary>
        public event Action MilestoneClicked = () => { };
        public event Action GiftViewed = () => { };

        public Task HighlightAsync()
        {
            return _button.ToStateAsync("before_fly");
        }

        public Task FlyAsync()
        {
            return _button.ToStateAsync("fly");
        }

        protected override void OnDispose()
        {
            _button.Clicked -= OnButtonClicked;
            _tooltip.Dispose();

            base.OnDispose();
        }

        private void OnButtonClicked()
        {
            MilestoneClicked();
            _tooltip.Toggle();
            GiftViewed();
        }

        private bool IsTouchAllowed(Point touchPoint)
        {
            // A touch is refused only when it lands on the button itself.
            return !_button.IsInPoint(touchPoint);
        }
    }
}
