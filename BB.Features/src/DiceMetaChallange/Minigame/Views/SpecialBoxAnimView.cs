/*
 * Exposes two interval actions on the "state_node" child: an appear action (state "start") and a
 * play action. Callers run them in order; each one waits for its state change to finish.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public class SpecialBoxAnimView : UiControl, ISpecialBoxAnimView
    {
        private readonly IControlComponentHolder _rootStates;

        public SpecialBoxAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            // Looked up from the constructor argument rather than the base class field; the later
            // calls use only this holder.
            _rootStates = rootNode.FindById<ControlNode>("state_node");
        }

        public AbstractIntervalAction GetAppearAction()
        {
            return _rootStates.ChangeStateAndWait("start");
        }

        public AbstractIntervalAction GetPlayAction()
        {
            return _rootStates.ChangeStateAndWait("play");
        }
    }
}
