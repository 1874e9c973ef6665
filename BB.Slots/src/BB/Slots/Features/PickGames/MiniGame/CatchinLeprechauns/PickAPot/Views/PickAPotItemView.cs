/*
 * Pick item view that, after the base win-type setup, switches every win-type control to a state
 * named from the item's first reward id, such as "reward3" for id 3.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;

namespace BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Views
{
	internal class PickAPotItemView : PickItemView
	{
		public PickAPotItemView(IPickButtonView button) : base(button)
		{ }

		protected override void SetWinType(PickItemModel model)
		{
			base.SetWinType(model);
			
			var state = $"reward{model.GetFirstRewardId()}";
			foreach (var control in WinTypeControls)
			{
				control.ToStateSafe(state);
			}
		}
	}
}
