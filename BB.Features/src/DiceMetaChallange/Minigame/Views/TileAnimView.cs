/*
 * Provides a tile's landing animation and a slot for placing a tile view. When the root is not an
 * IControlComponentHolder, GetLandAction returns the shared empty action, so callers can sequence
 * it unconditionally.
 */
using BB.Assets;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public class TileAnimView : UiControl, ITileAnimView
    {
        public TileAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
        }

        public AbstractIntervalAction GetLandAction()
        {
            if (_rootNode is IControlComponentHolder animNode)
            {
                return animNode.ChangeStateAndWait("land");
            }
            
            return EmptyAction.Instance;
        }

        public void AddTile(AbstractNode tileView)
        {
            // The tile view becomes a child of the "tile_ph" ColorCorrectionNode rather than of
            // the root node.
            _rootNode.FindById<ColorCorrectionNode>("tile_ph").AddChild(tileView);
        }
    }
}
