/*
 * Extends the throwing-dice view with a looping action on the same animated node. It is built the
 * same way as the other actions but returned typed as AbstractAction.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    internal class ThrowingExtraDiceView : ThrowingDiceView, IThrowingExtraDiceView
    {
        public ThrowingExtraDiceView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
        }

        public AbstractAction GetLoopAction()
        {
            return AnimatedNode.ChangeStateAndWait("looping");
        }
    }
}
