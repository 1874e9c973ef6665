/*
 * Extends AnimRewardView with fly and hide animations built from state changes on RootNodeStates.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal class FlyAnimRewardView : AnimRewardView, IFlyAnimRewardView
    {
        public FlyAnimRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {}

        public AbstractIntervalAction GetFlyAction()
        {
            return RootNodeStates.ChangeStateAndWait("fly");
        }

        /// <summary>
        /// Returned as AbstractAction rather than AbstractIntervalAction, although it is built the
        /// same way as GetFlyAction.
        /// </summary>
        public AbstractAction GetHideAction()
        {
            return RootNodeStates.ChangeStateAndWait("hide");
        }
    }
}
