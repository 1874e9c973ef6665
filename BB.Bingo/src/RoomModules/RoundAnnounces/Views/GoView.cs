/*
 * A popup that plays the "go" animation once when shown and closes itself with Unit.Nothing after
 * that animation's task finishes. The control is found by the id "go" in InitializeComponents.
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
	[SceneResource("builtin/bingo/bingo_game", "go.object")]
	internal class GoView : Popup<Unit>, IGoView
	{
		private ControlNode _go;

		public GoView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
		}

		/// <summary>
		/// Because this is async void, nothing awaits it, and DoClose runs only after the play task
		/// completes.
		/// </summary>
		protected override async void OnShowed()
		{
			await Go_Play_Async();
			DoClose(Unit.Nothing);
		}

		private void Go_Default()
		{
			// Sends the event without waiting, while the _Async variant returns the task from
			// SendEventAsync.
			_go.StateMachine.SendEvent("default");
		}

		private System.Threading.Tasks.Task Go_Default_Async()
		{
			return SendEventAsync(_go, "default");
		}

		private void Go_Play()
		{
			_go.StateMachine.SendEvent("play");
		}

		private System.Threading.Tasks.Task Go_Play_Async()
		{
			return SendEventAsync(_go, "play");
		}

		/// <inheritdoc/>
		protected override void InitializeComponents()
		{
			// Assigned before base.InitializeComponents runs, so _go is already set during base
			// initialization.
			_go = _rootNode.FindById<ControlNode>("go");
			base.InitializeComponents();
		}
	}
}
