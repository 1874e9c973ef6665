/*
 * A popup that plays the "ready" animation once when shown and closes itself with Unit.Nothing
 * after that animation's task finishes. Its control is found by the id "ready" during
 * InitializeComponents.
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
	[SceneResource("builtin/bingo/bingo_game", "ready.object")]
	internal class ReadyView : Popup<Unit>, IReadyView
	{
		private ControlNode _ready;

		public ReadyView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
		}

		protected override async void OnShowed()
		{
			// Because this is async void, nothing awaits it, and closing waits for the play
			// state's task.
			await Ready_Play_Async();
			DoClose(Unit.Nothing);
		}

		private void Ready_Default()
		{
			// Fires the event without waiting, while Ready_Default_Async returns the task from
			// SendEventAsync.
			_ready.StateMachine.SendEvent("default");
		}

		private System.Threading.Tasks.Task Ready_Default_Async()
		{
			return SendEventAsync(_ready, "default");
		}

		private void Ready_Play()
		{
			_ready.StateMachine.SendEvent("play");
		}

		private System.Threading.Tasks.Task Ready_Play_Async()
		{
			return SendEventAsync(_ready, "play");
		}

		/// <inheritdoc/>
		protected override void InitializeComponents()
		{
			// Assigned before base.InitializeComponents, so _ready is set during base
			// initialization.
			_ready = _rootNode.FindById<ControlNode>("ready");
			base.InitializeComponents();
		}
	}
}
