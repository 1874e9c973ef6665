/*
 * Wheel bonus game view, loaded from the bonus wheel package, that adds prize pool, total win and
 * multiplier display to the pick game view. The constructor gathers every node with each id, so
 * one update reaches all copies. WithModel writes the comma-separated total bet into the prize
 * pool texts and then binds the model through the base. Each round becomes a wheel round view over
 * the container the nodes provider returns for that round's index.
 */
using BB.Features.Assets.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.WheelBonus.Common.Views
{
	[SlotResource(SlotPackages.BonusWheel, "wheel.object")]
	internal class WheelBonusGameView : PickGameView, IWheelBonusGameView
	{
		private readonly AbstractTextRendererNode[] _prizePoolTexts;
		private readonly AbstractTextRendererNode[] _totalWinTexts;
		private readonly ControlNode[] _labels;

		public WheelBonusGameView(ContainerNode root, IHierarchicContentManager contentManager, ICommonSounds commonSounds) : base(root, contentManager, commonSounds)
		{
			_prizePoolTexts = root.FindAllById<AbstractTextRendererNode>("tf_prize_pool").ToArray();
			_totalWinTexts = root.FindAllById<AbstractTextRendererNode>("tf_awards").ToArray();
			_labels = root.FindAllById<ControlNode>("labels").ToArray();
		}

		public override IPickGameView WithModel(PickGameModel model)
		{
			ControlNodesUtils.ChangeTexts(_prizePoolTexts, model.TotalBet.ToCommaSeparatedString());
			return base.WithModel(model);
		}

		public void SetTotalWin(int amount)
		{
			ControlNodesUtils.ChangeTexts(_totalWinTexts, amount.ToCommaSeparatedString());
		}

		public void SetMultiplier(int multiplier)
		{
			foreach (var label in _labels)
			{
				// A multiplier of 3 switches every label to the state label_x3.
				label.ToState("label_x" + multiplier);
			}
		}

		protected override IPickGameRoundView CreateRoundView(PickGameRoundModel model)
		{
			return new WheelBonusRoundView(NodesProvider.GetRoundContainer(model.Index), this, NodesProvider, WidgetsProvider)
				.WithModel(model);
		}
	}
}
