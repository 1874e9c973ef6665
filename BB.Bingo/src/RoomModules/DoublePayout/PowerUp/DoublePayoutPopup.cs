/*
 * Popup for the double payout power-up, loaded from payout_2x.object and resolved through
 * IDoublePayoutPopup by the announce controller registered for this module. Once shown, it sends
 * the "payout_2x" event to the payout_2x node's state machine, waits for the returned task, then
 * closes itself with no result. InitializeComponents must bind _payout_2x before OnShowed runs,
 * because every event helper dereferences it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomModules.DoublePayout.PowerUp
{
	[SceneResource("builtin/bingo/bingo_game", "payout_2x.object")]
	internal class DoublePayoutPopup : Popup<Unit>, IDoublePayoutPopup
	{
		/// <summary>
		/// OnShowed returns to its caller at the first await. The close happens only after the
		/// payout_2x animation task completes.
		/// </summary>
		protected override async void OnShowed()
		{
			await Payout_2x_Payout2x_Async();
			DoClose(Unit.Nothing);
		}

		private void Payout_2x_Default()
		{
			_payout_2x.StateMachine.SendEvent("default");
		}

		private Task Payout_2x_Default_Async()
		{
			return SendEventAsync(_payout_2x, "default");
		}

		private void Payout_2x_Payout2x()
		{
			_payout_2x.StateMachine.SendEvent("payout_2x");
		}

		private Task Payout_2x_Payout2x_Async()
		{
			return SendEventAsync(_payout_2x, "payout_2x");
		}

		protected override void InitializeComponents()
		{
			_payout_2x = _rootNode.FindById<ControlNode>("payout_2x");
			// Collects every node with id star_0 under payout_2x, not just the first one found.
			_payout_2x_star_0 = _payout_2x.FindAllById<ContainerNode>("star_0");

			base.InitializeComponents();
		}

		public DoublePayoutPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
		}

		private ControlNode _payout_2x;
		private IReadOnlyCollection<ContainerNode> _payout_2x_star_0;
	}
}
