/*
 * Wraps the info widget. It has a rewards component plus three named states: "hidden", "hide" and
 * "default". "hidden" and "hide" are separate states, so each setter selects a different one.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeInfoWidgetComponent : IBeeInfoWidgetComponent
    {
        private readonly IControlComponentHolder _infoWidgetStates;

        public BeeInfoWidgetComponent(ContainerNode rootNode)
        {
            _infoWidgetStates = rootNode.FindById<IControlComponentHolder>("info_widget");
            // Uses the same "reward_component_container" id as the final milestone view, but
            // searches under this component's own root node.
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("reward_component_container");
        }

        public IRewardsComponent RewardsComponent { get; }

        public void SetHiddenState() => _infoWidgetStates.ToState("hidden");

        public void SetHideState() => _infoWidgetStates.ToState("hide");

        public void SetDefaultState() => _infoWidgetStates.ToState("default");
    }
}
