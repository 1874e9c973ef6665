/*
 * Represents a milestone marker on the path progress bar; the progress bar component sets its x
 * position, and its milestone node switches to open once collected.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
	internal class CatchAndFireProgressBarMilestoneView : UiControl, ICatchAndFireProgressBarMilestoneView
	{
		private readonly IControlComponentHolder _milestoneStates;

		public CatchAndFireProgressBarMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_milestoneStates = rootNode.FindById<IControlComponentHolder>("milestone");
		}

		public void SetWorldPositionX(float positionX)
		{
			this.Content.TransformModel.PositionX = positionX;
		}

		/// <summary>
		/// Called both when a marker is added for an already collected milestone and when
		/// CollectMilestone runs.
		/// </summary>
		public void SetOpenState()
		{
			_milestoneStates.ToState("open");
		}
	}
}
