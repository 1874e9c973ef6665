/*
 * Card cell view for the hidden-items card that shows the daub state on its tile component.
 * Activating a daub puts the tile in its daubed state and queues hiding the cell text;
 * deactivating restores the normal tile and dequeues that hiding.
 */
namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views
{
	using System.Threading;
	using System.Threading.Tasks;
	using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
	using Monosyne;
	using Monosyne.Scene.Components;
	using Monosyne.Scene.V3.Widgets;


	internal class HiddenItemsCardCellView : CardCellViewBase
	{
		private readonly IHiddenItemsCardTileComponent				_tile;


		public HiddenItemsCardCellView(AbstractButtonNode button, IControlComponentHolder textStylesStates, Size dauberSize, IHiddenItemsCardTileComponent tile) : base(button, textStylesStates, dauberSize)
		{
			_tile = tile;
		}


		/// <summary>
		/// Highlighting does nothing here, and the returned task has already completed.
		/// </summary>
		public override Task HighlightAsync(CancellationToken token)
		{
			return Task.CompletedTask;
		}

		public override void ResetHighlight()
		{
		}


		public override void OnDaubActivating(bool isValidDaub)
		{
			_tile.SetDaubedTileState();
			QueueHideText();
		}


		public override void OnDaubDeactivating()
		{
			_tile.SetNormalTileState();
			DeQueueHideText();
		}
	}
}
