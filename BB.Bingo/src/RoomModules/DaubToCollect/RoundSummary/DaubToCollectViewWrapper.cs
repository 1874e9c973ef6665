/*
 * Drives the daub-to-collect mod view on the round summary frame. It reveals one item node per
 * collected daub, sets the count text and its single or multiple state, and finally plays the item
 * sound and switches the view to its item state. The node ids are fixed strings that the view
 * content has to provide.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Sounds;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DaubToCollect.RoundSummary
{
	internal class DaubToCollectViewWrapper
	{
		public const string LabelSoundId = "sound_summary_label";
		public const string ItemSoundId = "sound_summary_item";
		public const string ItemCountId = "item_count";
		private readonly IRoundSummaryPlayablePartialView _modView;
		private readonly int _daubsCollected;
		private readonly IRoundSummaryFrameStateView _stateView;
		private readonly IBingoSoundPlayer _soundPlayer;


		public DaubToCollectViewWrapper(IRoundSummaryPlayablePartialView modView, int daubsCollected,
			IRoundSummaryFrameStateView stateView, IBingoSoundPlayer soundPlayer)
		{
			_modView = modView;
			_daubsCollected = daubsCollected;
			_stateView = stateView;
			_soundPlayer = soundPlayer;
		}


		public Task ShowItemsAmountTextAsync(CancellationToken token)
		{
			// The count text is written first, and the "item_name" state is picked from the count
			// before the item_count node is moved to show.
			var node = _modView.Content.FindById<AbstractNode>(ItemCountId);
			var nodeComponent = node.FindById<Monosyne.Scene.Components.IControlComponentHolder>("item_name");
			var label = node.FindById<AbstractTextRendererNode>("item_count_txt");
			var text = _daubsCollected.ToString();
			label.ChangeText(text);
			// A count of 1 gives "single"; 0 or 2 and above give "multiple".
			var state = _daubsCollected == 1 ? "single" : "multiple";
			nodeComponent.ToState(state);
			return _modView.Content.FindById<Monosyne.Scene.Components.IControlComponentHolder>(ItemCountId)
				.ToStateAsync("show");
		}


		public async Task ShowItemsAmountAsync(CancellationToken token)
		{
			var itemsNodes = GetItemsNodes().ToArray();
			// The loop stops at whichever limit comes first: with 5 daubs and 3 item nodes, three
			// nodes are shown, each with the label sound.
			for (int i = 0; i < _daubsCollected && i < itemsNodes.Length; i++)
			{
				_soundPlayer.PlaySound(LabelSoundId);
				await itemsNodes[i].ToStateAsync("show");
				if (token.IsCancellationRequested)
				{
					break;
				}
			}
		}


		public Task ShowRewardViewAsync(CancellationToken token)
		{
			// The frame is set to Static before the item sound plays and the content moves to
			// "item".
			_stateView.Static();
			_soundPlayer.PlaySound(ItemSoundId, false, false, true);
			return ((Monosyne.Scene.Components.IControlComponentHolder) _modView.Content).ToStateAsync("item");
		}

		/// <summary>
		/// Yields item_0, item_1 and so on, stopping at the first missing index, so any node after
		/// a gap is never found.
		/// </summary>
		private IEnumerable<Monosyne.Scene.Components.IControlComponentHolder> GetItemsNodes()
		{
			int i = 0;
			while (true)
			{
				var itemNode = _modView.Content.BfSearch<Monosyne.Scene.Components.IControlComponentHolder>($"item_{i}");
				if (itemNode == null)
				{
					break;
				}

				yield return itemNode;
				i++;
			}
		}
	}
}
