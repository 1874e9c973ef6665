/*
 * Drives the small progress bar of a tier. Milestone markers are placed along it, registered by
 * milestone number, and later switched to their win state. The user bar shows the progress, and
 * its cup plays a win state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
	internal class PlainTrailMiniGameProgressBarComponent : IPlainTrailMiniGameProgressBarComponent
	{
		private readonly Dictionary<int, IPlainTrailMiniGameProgressBarMilestoneView> _midgetMilestones;
		private readonly ContainerNode _milestonePlaceholder;
		private readonly float _midgetLength;

		private readonly ProgressBarNode _userProgressBarNode;
		private readonly IControlComponentHolder _cupStates;

		public PlainTrailMiniGameProgressBarComponent(AbstractNode rootNode)
		{
			var progressNode = rootNode.FindByIdAndVerify<AbstractNode>("tier_progress");
			var milestoneFinishNode = progressNode.FindByIdAndVerify<AbstractNode>("ms_ph_finish");
			_milestonePlaceholder = progressNode.FindByIdAndVerify<ContainerNode>("ms_ph_start");
			// Track length is the X distance between the start and finish placeholders; markers
			// are children of the start placeholder, so their X is measured from it.
			_midgetLength = milestoneFinishNode.TransformModel.Position.X - _milestonePlaceholder.TransformModel.Position.X;
			_midgetMilestones = new Dictionary<int, IPlainTrailMiniGameProgressBarMilestoneView>();
			_userProgressBarNode = progressNode.FindByIdAndVerify<ProgressBarNode>("user");
			_cupStates = _userProgressBarNode.FindByIdAndVerify<IControlComponentHolder>("cup");
		}

		public void AddMilestoneView(int milestoneNumber, float positionPercent, IPlainTrailMiniGameProgressBarMilestoneView milestoneView)
		{
			// positionPercent is a fraction of the track: 0.5 on a 400-unit track puts the marker
			// at X 200.
			milestoneView.SetPosition(positionPercent * _midgetLength);
			_midgetMilestones[milestoneNumber] = milestoneView;
			_milestonePlaceholder.AddChild(milestoneView);
		}

		public void SetMilestoneWinState(int milestoneNumber)
		{
			// Throws KeyNotFoundException for a milestone number that was never added.
			_midgetMilestones[milestoneNumber].SetWinState();
		}

		public void SetProgress(float value)
		{
			_userProgressBarNode.Numeric.Value = value;
		}

		public Task ShowWinAnimationAsync()
		{
			return _cupStates.ToStateAsync("win");
		}
	}
}
