/*
 * Wraps the path progress bar. It sets the bar's range and value, animates it through a returned
 * action, and places milestone markers along it. Markers are positioned from the bar's current Min
 * and Max, so InitializeProgressBar must run before AddMilestoneView. Each marker view is stored
 * by its model index so CollectMilestone can open it later.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using System;
using System.Collections.Generic;
using BB.MonosyneExt.Actions;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
	internal class CatchAndFirePathProgressBarComponent : ICatchAndFirePathProgressBarComponent
	{
		private readonly ProgressBarNode _progressBar;
		private readonly ContainerNode _milestonesPlaceholder;
		private readonly IDictionary<int, ICatchAndFireProgressBarMilestoneView> _milestoneViews = new Dictionary<int, ICatchAndFireProgressBarMilestoneView>();

		public CatchAndFirePathProgressBarComponent(AbstractNode node)
		{
			_progressBar = node.FindById<ProgressBarNode>("path_progress_default");
			_milestonesPlaceholder = _progressBar.FindById<ContainerNode>("milestones_ph");
		}

		public void InitializeProgressBar(int minValue, float currentValue, int maxValue)
		{
			_progressBar.Numeric.SetValues(minValue, currentValue, maxValue);
		}

		public void SetProgress(float progress)
		{
			_progressBar.Numeric.Value = progress;
		}

		public void AddMilestoneView(ICatchAndFireProgressBarMilestoneView view, CatchAndFireMilestoneModel model)
		{
			// This maps the model position from bar units to placeholder width; for example, Min
			// 100, Max 300, width 400 and position 150 give 400 / 200 * 50 = 100.
			float totalBarWidth = _progressBar.Numeric.Max - _progressBar.Numeric.Min;
			float position = model.Position - _progressBar.Numeric.Min;
			float totalContentWidth = _milestonesPlaceholder.BoundingRect.Width;
			float resultPosition = (totalContentWidth / totalBarWidth) * position;

			view.SetWorldPositionX(resultPosition);
			if (model.IsCollected)
			{
				view.SetOpenState();
			}

			_milestonesPlaceholder.AddChild(view);
			// Dictionary.Add throws if a view with the same index was already added.
			_milestoneViews.Add(model.Index, view);
		}

		public void CollectMilestone(int index)
		{
			// An index that was never added throws KeyNotFoundException.
			_milestoneViews[index].SetOpenState();
		}

		public AbstractAction GetAnimatedProgressAction(float progress, int durationMs)
		{
			return new AnimateProgressBarValueAction(
				_progressBar,
				progress,
				durationMs,
				MathHelper.LinearFloatInterpolationDelegate);
		}
	}
}
