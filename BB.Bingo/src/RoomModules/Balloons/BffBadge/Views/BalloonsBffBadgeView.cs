/*
 * Drives the badge's "indicator" state component using state names built from skin names.
 * ShowBalloons jumps straight to the idle state. SwitchBalloonsAsync picks a transition and runs
 * it as an awaitable action on the component's frame pulse.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Balloons.BffBadge.Views
{
    public class BalloonsBffBadgeView : UiControl, IBalloonsBffBadgeView
    {
        private readonly IControlComponentHolder _modStates;

        public BalloonsBffBadgeView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _modStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("indicator");
        }

        public void ShowBalloons([NotNull] string skinName)
        {
            _modStates.ToState($"{skinName}_idle");
        }

        public Task SwitchBalloonsAsync([CanBeNull] string newSkin, [CanBeNull] string oldSkin, CancellationToken token)
        {
            // Example: new "a" and old "b" play "b_switch_hide" then "a_show"; only new plays
            // "a_show"; only old plays "b_hide"; neither plays "default".
            var actionSequence = newSkin == null
                ? (oldSkin == null
                    ? _modStates.ChangeStateAndWait("default")
                    : _modStates.ChangeStateAndWait($"{oldSkin}_hide"))
                : oldSkin == null
                    ? _modStates.ChangeStateAndWait($"{newSkin}_show")
                    : new Sequence(_modStates.ChangeStateAndWait($"{oldSkin}_switch_hide"),
                        _modStates.ChangeStateAndWait($"{newSkin}_show"));
            // The token is passed on to the action, so cancelling it affects the running sequence.
            return actionSequence.StartActionAsync(_modStates.FramePulse, token);
        }
    }
}
