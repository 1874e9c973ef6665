/*
 * Places milestone views along the race track of a tier and keeps them by milestone number, so
 * GetMilestoneView can fetch them later.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
	internal class PlainTrailMiniGameTierComponent : IPlainTrailMiniGameTierComponent
	{
		private readonly Dictionary<int, IPlainTrailMiniGameMilestoneView> _raceMilestones;
		private readonly ContainerNode _raceMilestonePlaceholder;
		private readonly float _raceLength;

		public PlainTrailMiniGameTierComponent(AbstractNode rootNode)
		{
			var tierNode = rootNode.FindByIdAndVerify<AbstractNode>("content");
			var milestoneFinishNode = tierNode.FindByIdAndVerify<AbstractNode>("ms_ph_finish");
			_raceMilestonePlaceholder = tierNode.FindByIdAndVerify<ContainerNode>("ms_ph_start");
			// Track length is the X distance from the start placeholder to the finish one; views
			// are added as children of the start placeholder.
			_raceLength = milestoneFinishNode.TransformModel.Position.X - _raceMilestonePlaceholder.TransformModel.Position.X;
			_raceMilestones = new Dictionary<int, IPlainTrailMiniGameMilestoneView>();
		}

		public void AddMilestoneView(int milestoneNumber, float progressPosition, IPlainTrailMiniGameMilestoneView milestoneView)
		{
			// A progressPosition of 0.25 on a 600-unit track puts the view at X 150.
			milestoneView.SetPosition(progressPosition * _raceLength);
			_raceMilestones[milestoneNumber] = milestoneView;
			_raceMilestonePlaceholder.AddChild(milestoneView);
		}

		public IPlainTrailMiniGameMilestoneView GetMilestoneView(int milestoneNumber)
		{
			// Throws KeyNotFoundException when the number was never added.
			return _raceMilestones[milestoneNumber];
		}
	}
}
