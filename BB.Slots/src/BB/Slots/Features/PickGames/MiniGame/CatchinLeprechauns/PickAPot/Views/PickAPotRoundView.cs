/*
 * Round view for the pick-a-pot game. It finds the award texts, instruction and outro page
 * controls in its container, builds buttons tinted by the progressive level, and shows the outro
 * win. Set the level through WithProgressiveLevel before buttons are created, because
 * CreateButtonView reads it then.
 */
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Views
{
	internal class PickAPotRoundView : PickGameRoundView, IPickAPotRoundView
	{
		private int _progressiveLevel;

		private readonly List<AbstractTextRendererNode> _totalWinTexts;
		private readonly Monosyne.Scene.Components.IControlComponentHolder _instruction;
		private readonly Monosyne.Scene.Components.IControlComponentHolder _outroStates;

		public PickAPotRoundView(
			ControlNode container,
			IEventSender rootEventSender,
			IPickGameNodesProvider nodesProvider,
			IPickGameWidgetsProvider widgetsProvider) :
			base(container, rootEventSender, nodesProvider, widgetsProvider)
		{
			// Every node with this id is collected, so several award labels show the same amount.
			_totalWinTexts = container.FindAllById<AbstractTextRendererNode>("tf_awards");
			_instruction = container.FindById<Monosyne.Scene.Components.IControlComponentHolder>("instruction");
			_outroStates = container.FindById<Monosyne.Scene.Components.IControlComponentHolder>("pages");
		}

		protected override IPickButtonView CreateButtonView(int index)
		{
			var button = new PickAPotButtonView(NodesProvider.GetButtonForRound(Model.Index, index));
			button.SetStatesFromProgressiveLevel(_progressiveLevel);
			
			return button;
		}

		public IPickAPotRoundView WithProgressiveLevel(int level)
		{
			_progressiveLevel = level;
			return this;
		}

		public void SetOutroWin(PickRewardModel reward)
		{
			_totalWinTexts.ChangeTexts(reward.DisplayAmount.ToCommaSeparatedString());
			// The outro page state comes from the numeric reward type, so a type with value 2
			// selects "reward2". The amount goes through ToCommaSeparatedString.
			var state = $"reward{(int) reward.Type}";
			_outroStates.ToStateSafe(state);
		}
		
		public void ShowCongratulations() =>
			_instruction.ToState("win");
	}
}
