/*
 * Drives one pay table row: it hosts a reward view inside its "placeholder" child node and moves
 * its container between the "win", "lose" and "default" states. SetReward attaches a view and
 * ClearReward disposes it.
 */
using BB.Assets;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Paytable.Views
{
	internal class PayTableRowComponent : IPayTableRowComponent
	{
		private readonly IControlComponentHolder _container;
		private readonly ContainerNode _placeholder;
		private readonly int _index;

		private ISlotsMiniGameRewardsViewBase _rewardView;


		public PayTableRowComponent(ContainerNode rootNode, int index)
		{
			_index = index;
			// Looks up the control holder using the root's own id, so the states are switched on
			// the node with that id.
			_container = rootNode.FindById<IControlComponentHolder>(rootNode.Id);
			_placeholder = rootNode.FindById<ContainerNode>("placeholder");
		}

		public void SetReward(ISlotsMiniGameRewardsViewBase view)
		{
			_rewardView = view;

			// The view is given this row's index before it is attached to the placeholder.
			_rewardView.OnPayrow(_index);
			_placeholder.AddChild(_rewardView);			
		}

		public void Highlight(bool isWon)
		{
			var state = isWon ? "win" : "lose";
			_container.ToState(state);
		}

		public void DropHighlight()
		{
			_container.ToState("default");
		}

		public void ClearReward()
		{
			if (_rewardView != null)
			{
				// Removal uses dispose mode, so the view cannot be attached again after this call.
				_placeholder.RemoveChild(_rewardView, ComponentRemoveMode.Dispose);
			}
		}
	}
}
