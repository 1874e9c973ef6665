/*
 * Switches one card tile between its normal, empty and daubed looks by setting two state holders
 * together: tile_states inside the tile node and a separate rt_tile holder found on the root. The
 * normal state turns the render tile on, and the empty and daubed states both turn it off.
 */
namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views
{
	using BB.MonosyneExt;
	using BB.MonosyneExt.Utils;
	using Monosyne.Scene.V3;


	internal class HiddenItemsCardTileComponent : IHiddenItemsCardTileComponent
	{
		private readonly Monosyne.Scene.Components.IControlComponentHolder		_tileStates;
		private readonly Monosyne.Scene.Components.IControlComponentHolder		_renderTileStates;


		public HiddenItemsCardTileComponent(AbstractNode rootNode, int tileIndex)
		{
			// A tileIndex of 4 looks up tile_4 here and rt_tile_4 below.
			var tileNode														= rootNode.FindByIdAndVerify<ContainerNode>($"tile_{tileIndex}");

			_tileStates															= tileNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("tile_states");
			_renderTileStates													= rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>($"rt_tile_{tileIndex}");
		}


		public void SetNormalTileState()
		{
			_tileStates.ToState("normal");
			_renderTileStates.ToState("on");
		}


		public void SetEmptyTileState()
		{
			_tileStates.ToState("empty");
			_renderTileStates.ToState("off");
		}


		public void SetDaubedTileState()
		{
			_tileStates.ToState("daub");
			_renderTileStates.ToState("off");
		}
	}
}
