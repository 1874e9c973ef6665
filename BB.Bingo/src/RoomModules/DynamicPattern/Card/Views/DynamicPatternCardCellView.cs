/*
 * Cell view for dynamic pattern cards. Highlighting does nothing and completes at once. Daubing
 * switches the tile to its daubed state, shows the visual effect only for a valid daub, and queues
 * the cell text to hide. Undaubing restores the normal tile and removes the queued text hide.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Widgets;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.Views
{
	internal class DynamicPatternCardCellView : CardCellViewBase
	{
		private readonly IControlComponentHolder _visualEffect;
		private readonly IDynamicPatternTileComponent _tile;
		
		public DynamicPatternCardCellView(AbstractButtonNode button,
		                                  IControlComponentHolder textStylesStates,
		                                  IControlComponentHolder visualEffect,
		                                  Size dauberSize, 
		                                  IDynamicPatternTileComponent tile) 
			: base(button, textStylesStates, dauberSize)
		{
			_visualEffect = visualEffect;
			_tile = tile;
		}

		public override Task HighlightAsync(CancellationToken token)
		{
			// Already completed, so callers awaiting a highlight continue without delay.
			return Task.CompletedTask;
		}

		public override void ResetHighlight()
		{
		}

		public override void OnDaubActivating(bool isValidDaub)
		{
			_tile.SetDaubedTileState();

			if (isValidDaub)
				_visualEffect.ToState("show");
			
			QueueHideText();
		}

		public override void OnDaubDeactivating()
		{
			_tile.SetNormalTileState();
			DeQueueHideText();
		}
	}
}
