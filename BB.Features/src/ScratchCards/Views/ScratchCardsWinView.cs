/*
 * Presents scratch-card win results: reward views go into numbered placeholders, and item views go
 * into one scaled placeholder. Each animation method moves the "big_win_cont" control to a named
 * state and returns the task for that transition. State names are fixed strings or are built from
 * a card number or a won count.
 */
namespace BB.Features.ScratchCards.Views
{
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using BB.Assets;
	using BB.MonosyneExt;
	using BB.MonosyneExt.Utils;
	using BB.Utils;
	using Monosyne.Content;
	using Monosyne.Scene.Components;
	using Monosyne.Scene.V3;

	internal class ScratchCardsWinView : UiControl, IScratchCardsWinView
	{
		private readonly IControlComponentHolder _states;
		private readonly ContainerNode _itemPlaceholder;
		
		public ScratchCardsWinView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_states = _rootNode.FindById<IControlComponentHolder>("big_win_cont");
			// The item placeholder is looked up with verification at construction, while the
			// numbered reward placeholders are only resolved when views are set.
			_itemPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("item_ph");
		}

		public void SetRewardsViews(IReadOnlyList<IScratchCardsSubGameRewardView> views)
		{
			for (int i = 0; i < views.Count; i++)
			{
				// View i goes into node "ph_i", so the layout must provide one placeholder per
				// view, starting at "ph_0".
				ContainerNode placeholder = _rootNode.FindById<ContainerNode>($"ph_{i}");
				if (placeholder == null)
				{
					// Views placed before the missing placeholder stay attached when this throws.
					throw new System.ArgumentNullException($"ph_{i}",$"Unable to find ph_{i} in gems WIN node");
				}
				placeholder.AddChild(views[i]);
			}
		}

		public void SetItemsViews(IReadOnlyList<IScratchCardsSubGameRewardView> views)
		{
			views.ForEach(view => _itemPlaceholder.AddWithScaling(view));
		}

		public Task PlaySmallWinAnimationAsync(int wonCount)
		{
			IControlComponentHolder rewardPlaceholder = _rootNode.FindById<IControlComponentHolder>("reward_ph");
			// The reward placeholder switches right away to a state named by the count, for
			// example "3" for three wins, before the small-win transition is awaited.
			rewardPlaceholder.ToState(wonCount.ToString());
			return _states.ToStateAsync("small_win_1");
		}

		public Task PlayGemWinAnimationAsync()
		{
			return _states.ToStateAsync("small_win_2");
		}

		public Task PlayItemWinAnimationAsync()
		{
			return _states.ToStateAsync("small_win_3");
		}

		public Task PlayBigWinAnimationAsync(int cardNumber)
		{
			// For example, card 2 plays state "big_win_game_2"; PlayProgressiveWinAnimationAsync
			// builds "win_progressive_2" the same way.
			return _states.ToStateAsync(string.Format("big_win_game_{0}", cardNumber));
		}

		public Task PlayProgressiveWinAnimationAsync(int cardNumber)
		{
			return _states.ToStateAsync(string.Format("win_progressive_{0}", cardNumber));
		}
	}
}
