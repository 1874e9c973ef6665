/*
 * Wraps the "item_fly" state node and exposes its start, idle and complete states as actions.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using BB.Assets;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.Room.Common.Mods.ModViews
{
    internal class ModFlyAnimView : UiControl, IModFlyAnimView
    {
        private readonly IControlComponentHolder _animationNode;

        public ModFlyAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The node is looked up once, at construction time.
            _animationNode = _rootNode.FindById<IControlComponentHolder>("item_fly");
        }

        /// <summary>
        /// Each property read builds a new action, so reading a property twice gives two separate
        /// actions.
        /// </summary>
        public AbstractAction StartAction => _animationNode.ChangeStateAndWait("start");
        public AbstractAction IdleAction => new FuncAction(() => _animationNode.ToState("idle"), true);
        public AbstractAction CompleteAction => _animationNode.ChangeStateAndWait("complete");
    }
}
