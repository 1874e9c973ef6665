/*
 * Supplies the "fly_particles" state changes as interval actions, so callers can put them into
 * action sequences and wait for each state change to finish. The lookup uses FindById rather than
 * the verifying variant.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views
{
    internal class DaubAndFillRoundActionView : UiControl, IDaubAndFillRoundActionView
    {
        private readonly IControlComponentHolder _animationStates;

        public DaubAndFillRoundActionView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _animationStates = rootNode.FindById<IControlComponentHolder>("fly_particles");
        }

        public AbstractIntervalAction GetCompleteAction()
        {
            return _animationStates.ChangeStateAndWait("complete");
        }

        public AbstractIntervalAction GetDefaultAction()
        {
            return _animationStates.ChangeStateAndWait("default");
        }

        public AbstractIntervalAction GetIdleAction()
        {
            return _animationStates.ChangeStateAndWait("idle");
        }
    }
}
