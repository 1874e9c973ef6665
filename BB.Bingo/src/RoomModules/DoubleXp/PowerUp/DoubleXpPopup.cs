/*
 * Popup for the double XP power-up, loaded from double_xp.object. After being shown, it sends the
 * "play" event to the double_xp node's state machine, awaits the returned task and closes with no
 * result. InitializeComponents binds the node fields before the base initialisation, and each
 * event helper relies on _double_xp having been set there.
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

namespace BB.Bingo.RoomModules.DoubleXp.PowerUp
{
	[SceneResource("builtin/bingo/bingo_game", "double_xp.object")]
	internal class DoubleXpPopup : Popup<Unit>, IDoubleXpPopup
	{
		protected override async void OnShowed()
		{
			await Double_xp_Play_Async();
			DoClose(Unit.Nothing);
		}

		private void Double_xp_Default()
		{
			_double_xp.StateMachine.SendEvent("default");
		}

		private Task Double_xp_Default_Async()
		{
			return SendEventAsync(_double_xp, "default");
		}

		private void Double_xp_Play()
		{
			_double_xp.StateMachine.SendEvent("play");
		}

		private Task Double_xp_Play_Async()
		{
			return SendEventAsync(_double_xp, "play");
		}

		protected override void InitializeComponents()
		{
			_double_xp = _rootNode.FindById<ControlNode>("double_xp");
			// Gathers every star_0 node under double_xp, not only the first.
			_double_xp_star_0 = _double_xp.FindAllById<ContainerNode>("star_0");

			base.InitializeComponents();
		}

		public DoubleXpPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
		}

		private ControlNode _double_xp;
		private IReadOnlyCollection<ContainerNode> _double_xp_star_0;
	}
}
