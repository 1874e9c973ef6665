/*
 * Wraps the instant-reward overlay. At construction it finds the "instant_reward_states" control
 * node and wraps "rewards_states" as a rewards component. Callers position the states node and
 * take an action that switches it to "show" and waits.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Minigame.Level.Views
{
    internal class HiddenObjectsInstantRewardsView : UiControl, IHiddenObjectsInstantRewardsView
    {
        private readonly ControlNode _instantRewardsStates;

        public HiddenObjectsInstantRewardsView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _instantRewardsStates = rootNode.FindByIdAndVerify<ControlNode>("instant_reward_states");

            InstantRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }

        public IRewardsComponent InstantRewardsComponent { get; }

        public void SetPosition(Vector2D position)
        {
            // Moves only the states node, not the root. HiddenObjectsLevelControlPopupView passes
            // a point already converted into the level placeholder's local space.
            _instantRewardsStates.TransformModel.Position = position;
        }

        public AbstractIntervalAction GetShowAction()
        {
            return _instantRewardsStates.ChangeStateAndWait("show");
        }
    }
}
