/*
 * Scene view for the double payout round summary step, loaded from payout_2x_win.object. The show
 * and hide methods send the "payout_2x" and "default" events to the payout_2x_win node's state
 * machine. They return the tasks from SendEventAsync, which DoublePayoutState awaits around its
 * reward animation. InitializeComponents binds both nodes before the base initialisation runs.
 */
using System.Threading.Tasks;
using BB.Bingo.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features.Models.Rewards;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomModules.DoublePayout.RoundSummary
{
	[SceneResource("builtin/bingo/round_summary", "payout_2x_win.object")]
	internal class DoublePayoutStateView : RoundSummaryStateViewBase, IDoublePayoutStateView
	{
		public DoublePayoutStateView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
		}

		public Task ShowDoublePayoutAsync()
		{
			return Payout_2x_win_Payout2x_Async();
		}

		/// <summary>
		/// Hiding returns the node to its "default" state instead of removing the view.
		/// </summary>
		public Task HideDoublePayoutAsync()
		{
			return Payout_2x_win_Default_Async();
		}

		private void Payout_2x_win_Default()
		{
			_payout_2x_win.StateMachine.SendEvent("default");
		}

		private Task Payout_2x_win_Default_Async()
		{
			return SendEventAsync(_payout_2x_win, "default");
		}

		private void Payout_2x_win_Payout2x()
		{
			_payout_2x_win.StateMachine.SendEvent("payout_2x");
		}

		private Task Payout_2x_win_Payout2x_Async()
		{
			return SendEventAsync(_payout_2x_win, "payout_2x");
		}

		protected override void InitializeComponents()
		{
			_payout_2x_win = _rootNode.FindById<ControlNode>("payout_2x_win");
			// Looked up under payout_2x_win rather than under the root node.
			_start_placeholder = _payout_2x_win.FindById<ContainerNode>("start_placeholder");

			base.InitializeComponents();
		}

		private ControlNode _payout_2x_win;
		private ContainerNode _start_placeholder;
	}
}
