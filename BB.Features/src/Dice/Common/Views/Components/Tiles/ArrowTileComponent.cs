/*
 * Sets up a board tile that moves the player forward or backward by a shown number of steps, and
 * plays its arrow animation on landing.
 */
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.GetData;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views.Components.Tiles
{
	class ArrowTileComponent : TileComponent
	{
		/// <summary>
		/// This is assigned in SetupComponent rather than in a field initializer, and
		/// GetOnLandAction relies on the constructor having set it.
		/// </summary>
		private IControlComponentHolder _arrowStates;

        public ArrowTileComponent(ContainerNode container, TileType type, int index, ArrowType arrowType, string steps) : base(container, type, index)
		{
			// Only ArrowType.MoveForward maps to "forward", and every other value maps to
			// "backward".
			SetupComponent(arrowType == ArrowType.MoveForward ? "forward" : "backward", steps);
		}

		public override AbstractIntervalAction GetOnLandAction()
		{
			return _arrowStates.ChangeStateAndWait("play");
		}

		/// <summary>
		/// The suffix selects the node ids, so "forward" uses "arrow_forward" and "amount_forward"
		/// and moves "reward_type" to the "forward" state.
		/// </summary>
		private void SetupComponent(string arrowType,string steps)
		{
			_arrowStates = Container.FindById<IControlComponentHolder>($"arrow_{arrowType}");
			var amount = Container.FindById<AbstractTextRendererNode>($"amount_{arrowType}");
			amount.SetText(steps);
			Container.FindById<IControlComponentHolder>("reward_type").ToState(arrowType);
		}
	}
}
