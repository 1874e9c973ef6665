/*
 * Exposes the dice's land, appear and move animations as interval actions built from state changes
 * on the root node, which must itself be a state holder.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal class DiceAnimView : UiControl, IDiceAnimView
    {
        protected readonly IControlComponentHolder RootNodeStates;
        
        public DiceAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The cast throws InvalidCastException if the root node does not implement
            // IControlComponentHolder.
            RootNodeStates = (IControlComponentHolder)rootNode;
        }

        /// <summary>
        /// Virtual so that subclasses can combine the land state with other animations.
        /// </summary>
        public virtual AbstractIntervalAction GetLandAction()
        {
            return RootNodeStates.ChangeStateAndWait("land");
        }

        public AbstractIntervalAction GetAppearAction()
        {
            return RootNodeStates.ChangeStateAndWait("appear");
        }

        public AbstractIntervalAction GetMoveAction()
        {
            return RootNodeStates.ChangeStateAndWait("move");
        }
    }
}
