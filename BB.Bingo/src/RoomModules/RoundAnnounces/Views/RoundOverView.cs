/*
 * A popup that plays the "round_over" animation once when shown and closes itself with
 * Unit.Nothing after that animation's task finishes. It drives its state machine with a
 * "round_over" event, where the other announce popups use "play". Its control is found by the id
 * "round_over".
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;
using System;

namespace BB.Bingo.RoomModules.RoundAnnounces.Views
{
	[SceneResource("builtin/bingo/bingo_game", "round_over.object")]
	internal class RoundOverView : Popup<Unit>, IRoundOverView
	{
		private ControlNode _round_over;

		public RoundOverView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			// Only this announce popup calls IgnoreBackButton in its constructor.
			IgnoreBackButton();
		}

		protected override async void OnShowed()
		{
			// Because this is async void, nothing awaits it, and DoClose runs after the round_over
			// state's task completes.
			await Round_over_RoundOver_Async();
			DoClose(Unit.Nothing);
		}

		private void Round_over_Default()
		{
			// Fires the event without waiting, while the _Async variant returns the task.
			_round_over.StateMachine.SendEvent("default");
		}

		private System.Threading.Tasks.Task Round_over_Default_Async()
		{
			return SendEventAsync(_round_over, "default");
		}

		private void Round_over_RoundOver()
		{
			_round_over.StateMachine.SendEvent("round_over");
		}

		private System.Threading.Tasks.Task Round_over_RoundOver_Async()
		{
			return SendEventAsync(_round_over, "round_over");
		}

		/// <inheritdoc/>
		protected override void InitializeComponents()
		{
			// Assigned before base.InitializeComponents, so _round_over is set during base
			// initialization.
			_round_over = _rootNode.FindById<ControlNode>("round_over");
			base.InitializeComponents();
		}
	}
}
