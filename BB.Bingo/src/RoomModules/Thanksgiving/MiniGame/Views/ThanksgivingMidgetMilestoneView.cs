/*
 * Switches the "modes" state holder between win, completed and finish states and moves the view
 * horizontally.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
	internal class ThanksgivingMidgetMilestoneView : UiControl, IThanksgivingMidgetMilestoneView
	{
		private readonly IControlComponentHolder _modeStates;

		public ThanksgivingMidgetMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_modeStates = rootNode.FindById<IControlComponentHolder>("modes");
		}

		/// <summary>
		/// Only X is set, and the other position components keep their values.
		/// </summary>
		public void SetPosition(float positionX)
		{
			Content.TransformModel.PositionX = positionX;
		}

		public void SetWinState()
		{
			_modeStates.ToState("win");
		}

		public void SetCompleteState()
		{
			_modeStates.ToState("completed");
		}

		public void SetFinishState()
		{
			_modeStates.ToState("finish");
		}
	}
}
