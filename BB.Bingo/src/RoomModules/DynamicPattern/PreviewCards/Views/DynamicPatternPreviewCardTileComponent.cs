/*
 * Wraps three state holders found under a preview card tile's root node and switches them by state
 * name; each method changes exactly one holder: the tile, the finish marker or the item.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DynamicPattern.PreviewCards.Views
{
	internal class DynamicPatternPreviewCardTileComponent : IDynamicPatternPreviewCardTileComponent
	{
		private readonly IControlComponentHolder _tileStates;
		private readonly IControlComponentHolder _finishStates;
		private readonly IControlComponentHolder _itemStates;

		public DynamicPatternPreviewCardTileComponent(AbstractNode rootNode)
		{
			// Lookups run once in the constructor, so the node must already contain "tile_states",
			// "finish_states" and "item".
			_tileStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tile_states");
			_finishStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("finish_states");
			_itemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item");
		}

		public void SetModeTile(int mode)
		{
			// The state name is built from the number, e.g. mode 2 selects the finish state
			// "mode_2".
			_finishStates.ToState($"mode_{mode}");
		}

		public void SetEmptyModeTile()
		{
			_finishStates.ToState("empty");
		}

		public void DaubTile()
		{
			_tileStates.ToState("daub");
		}

		public void SetEmptyTile()
		{
			_tileStates.ToState("empty");
		}

		public void SetItemTile()
		{
			// The item holder is only ever set to "mode_1"; no method in this class moves it to
			// another state.
			_itemStates.ToState("mode_1");
		}
	}
}
