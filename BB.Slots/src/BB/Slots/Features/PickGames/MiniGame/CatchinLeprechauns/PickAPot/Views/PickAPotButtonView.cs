/*
 * Pick-a-pot button view that maps a progressive level to an event name and switches the button's
 * "color" and "states_ctrl" child controls to that state through ToStateSafe.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Views
{
	internal class PickAPotButtonView : PickButtonView, IPickAPotButtonView
	{
		public PickAPotButtonView(ButtonNode button) : base(button)
		{ }
		
		public void SetStatesFromProgressiveLevel(int progressiveLevel)
		{
			var state = CommonEventNames.GetProgressiveLevelEvent(progressiveLevel);
			SwitchNodeState("color", state);
			SwitchNodeState("states_ctrl", state);
		}

		private void SwitchNodeState(string nodeId, string state) =>
			Button.FindById<Monosyne.Scene.Components.IControlComponentHolder>(nodeId)
				.ToStateSafe(state);
	}
}
