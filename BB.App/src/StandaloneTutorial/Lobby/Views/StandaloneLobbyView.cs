/*
 * Binds the lobby scene. It finds the animation control, its two position nodes and the city
 * button, and turns button clicks and string events from the instrumentation node into its own
 * events. FromNode and ToNode expose the two positions as start and end points.
 * ShowImBlitzyTooltip moves the animation to the popup state and raises RewardsClaimed once the
 * animation reaches the flying-credits state.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.StandaloneTutorial.Lobby.Views
{
    internal class StandaloneLobbyView : UiControl, IStandaloneLobbyView
    {
        /// <summary>
        /// Each event starts with an empty handler, so invoking it never needs a null check.
        /// </summary>
        public event Action CityClicked = () => { };
        public event Action RewardsClaimed = () => { };
        public event Action<string> AnalyticsEventPosted = (a) => { };

        private readonly ControlNode _animation;
        private readonly RenderStatesNode _position_a;
        private readonly ContainerNode _position_b;

        public StandaloneLobbyView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _animation = rootNode.FindByIdAndVerify<ControlNode>("animation");
            _position_a = _animation.FindByIdAndVerify<RenderStatesNode>("position_a");
            _position_b = _animation.FindByIdAndVerify<ContainerNode>("position_b");
            _animation.FindByIdAndVerify<ButtonNode>("btn_city").Clicked += () => { CityClicked.Invoke(); };
            rootNode.FindByIdAndVerify<ControlNode>("instrumentation").AddEventHandler<ParamEvent<string>>(e =>
            { AnalyticsEventPosted.Invoke(e.Param); });
        }

        public ContainerNode FromNode => _position_a;
        public ContainerNode ToNode => _position_b;

        /// <summary>
        /// Because this is async void, callers cannot await it. The only signal that it has
        /// finished is the RewardsClaimed event.
        /// </summary>
        public async void ShowImBlitzyTooltip()
        {
            _animation.ToState("showPopup");
            await _animation.WaitForStateAsync("showPopupWithFlyingCredits");
            RewardsClaimed.Invoke();
        }
    }
}
