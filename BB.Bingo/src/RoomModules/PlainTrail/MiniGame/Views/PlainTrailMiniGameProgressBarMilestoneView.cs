/*
 * A milestone marker on the small progress bar that can be moved along X and switched between its
 * "win", "completed" and "finish" mode states.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
	internal class PlainTrailMiniGameProgressBarMilestoneView : UiControl, IPlainTrailMiniGameProgressBarMilestoneView
	{
		private readonly IControlComponentHolder _modeStates;

		public PlainTrailMiniGameProgressBarMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
		}

		public void SetPosition(float positionX)
		{
			// X is relative to the parent placeholder; Y is left unchanged.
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
