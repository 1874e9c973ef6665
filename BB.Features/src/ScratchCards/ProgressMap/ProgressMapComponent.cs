/*
 * Drives a scratch-card progress map: an optional progress bar plus milestone views kept as two
 * parallel lists, where milestone i is drawn by view i. The map nodes are looked up by id once in
 * the constructor. Callers add milestones and views, then either set progress at once with
 * SetProgress or animate it with AnimateSetProgressAsync. The animated path first tweens the bar,
 * restyling completed milestones as the bar passes them. It then plays the optional completion
 * animation and ends with a SetProgress call so the final state matches the model.
 */
namespace BB.Features.ScratchCards.ProgressMap
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using Monosyne.Actions;
	using Monosyne.Actions.Interval;
	using Monosyne.Scene.V3;
	using Monosyne.Scene.V3.Widgets;
	using BB.Assets;
	using BB.Features.ScratchCards.ProgressMap.Models;
	using BB.Features.ScratchCards.ProgressMap.Views;
	using BB.MonosyneExt.Utils;
	using BB.Utils;

	internal class ProgressMapComponent : IProgressMapComponent
	{
		/// <summary>
		/// Set once in the constructor from whether a "progress" node exists; every bar access
		/// below is guarded by it.
		/// </summary>
		private readonly bool _useProgressBar;
		private readonly ProgressBarNode _progressBar;
		private readonly ContainerNode _progressItemsHolder;
		private readonly ContainerNode _progressAnimationsHolder;

		/// <summary>
		/// Both flags start false and are only switched on, by UseCustomMilestoneStyles and
		/// AddCompleteAnimationView, so milestone restyling and the completion animation are
		/// opt-in.
		/// </summary>
		private bool _useCustomMilestoneStyles;
		private bool _useMilestoneCompleteAnimation;
		private IMilestoneCompleteAnimationView _completeAnimationView;
		private readonly List<IMilestoneItemView> _milestoneViews = new List<IMilestoneItemView>();
		private readonly List<ProgressMilestoneModel> _milestones = new List<ProgressMilestoneModel>();

		public ProgressMapComponent(AbstractNode rootMapNode)
		{
			_progressBar = rootMapNode.FindById<ProgressBarNode>("progress");
			_useProgressBar = _progressBar != null;
			_progressItemsHolder = rootMapNode.FindById<ContainerNode>("progress_ph");
			_progressAnimationsHolder = rootMapNode.FindById<ContainerNode>("progress_anim_ph");
		}

		public void UseCustomMilestoneStyles()
		{
			_useCustomMilestoneStyles = true;
		}

		/// <summary>
		/// Appends the milestones and their views, in the same order, and shows the views in the
		/// progress items holder.
		/// </summary>
		public void AddMilestones(IReadOnlyCollection<ProgressMilestoneModel> milestones, IReadOnlyCollection<IMilestoneItemView> milestoneViews)
		{
			_milestones.AddRange(milestones);
			_milestoneViews.AddRange(milestoneViews);
			foreach (var view in milestoneViews)
			{
				_progressItemsHolder.AddChild(view);
			}
		}

		public void ClearMilestones()
		{
			_milestones.Clear();
			// Frees each view's node as it is detached, so the cleared views should not be added
			// again.
			_milestoneViews.ForEach(v => _progressItemsHolder.RemoveChild(v, Monosyne.Components.ComponentRemoveMode.Free));
			_milestoneViews.Clear();
		}

		public void SetProgress(int value, int max, int start = 0)
		{
			if (_useProgressBar)
			{
				_progressBar.Numeric.SetValues(start, value, max);
			}

			if (_useCustomMilestoneStyles)
			{
				// Each view looks up _milestones at its own index, so there must be at least as
				// many milestones as views.
				_milestoneViews.ForEach((v, i) => v.SetItemState(GetItemState(_milestones[i])));
			}
		}

		public Task AnimateProgressAsync(int progress, int progressDurationMs)
		{
			// Tweens only when the bar is more than 1e-05 away from the target; this branch
			// returns early, so milestone restyling then happens inside the tween's value
			// callback.
			if (_useProgressBar && Math.Abs(_progressBar.Numeric.Value - progress) > 1e-05f)
			{
				float start = _progressBar.Numeric.Value;
				var progressAction = GetUpdateProgressAction();
				var animation = GetProgressAnimation(progressAction, progressDurationMs, start, progress);
				return animation.StartActionAsync(_progressBar.FramePulse);
			}

			// Without a tween, completed milestones are restyled immediately instead.
			if (_useCustomMilestoneStyles)
			{
				for (int i = 0; i < _milestones.Count; i++)
				{
					var milestone = _milestones[i];
					if (milestone.State == ProgressMilestoneState.Completed)
					{
						_milestoneViews[i].SetItemState(GetItemState(milestone));
					}
				}
			}

			return Task.CompletedTask;
		}

		public async Task AnimateSetProgressAsync(ProgressMapModel model, int progressDurationMs)
		{
			// Only the milestone models are replaced; the existing views stay and are paired with
			// the new models by index.
			_milestones.Clear();
			_milestones.AddRange(model.Milestones);
			await AnimateProgressAsync(model.Value, progressDurationMs);
			await AnimateMilestoneCompleteAsync(model);
			// A final non-animated pass puts the bar at the model's value, with start 0, and
			// restyles every milestone.
			SetProgress(model.Value, model.Max, 0);
		}

		public Task PlayMapIdleAnimationAsync(int stepDelayMs)
		{
			// Each view's Idle runs followed by a stepDelayMs pause, and the whole sequence runs
			// one view after another.
			var actions = _milestoneViews.Select(v => new SequenceInterval(new FuncIntervalAction(v.Idle, true), new EmptyIntervalAction(stepDelayMs))).ToArray(_milestoneViews.Count);

			if(actions.Length == 0)
			{
				return Task.CompletedTask;
			}

			var allAction = new SequenceInterval(actions);
			return allAction.StartActionAsync(_progressItemsHolder.GetFramePulse());
		}

		public void AddCompleteAnimationView(IMilestoneCompleteAnimationView completeAnimationView)
		{
			_useMilestoneCompleteAnimation = true;
			_completeAnimationView = completeAnimationView;
			_progressAnimationsHolder.AddChild(_completeAnimationView);
		}

		/// <summary>
		/// Linearly interpolates from start to end over duration and reports each intermediate
		/// value to setValues.
		/// </summary>
		private static AbstractIntervalAction GetProgressAnimation(Action<float> setValues, float duration, float start, float end)
		{
			var intervalAction =  new InterpolateIntervalAction<float>()
				.WithParameters(duration, start, end, Monosyne.Utils.MathHelper.LinearInterpolation);

			intervalAction.ValueChange += setValues;

			return intervalAction;
		}

		private static MilestoneItemStateType GetItemState(ProgressMilestoneModel milestone)
		{
			switch (milestone.State)
			{
				case ProgressMilestoneState.Completed:
					return MilestoneItemStateType.Completed;
				case ProgressMilestoneState.Active:
					return MilestoneItemStateType.Active;
				case ProgressMilestoneState.Inactive:
					return MilestoneItemStateType.Default;
				default:
					// Any state outside the three mapped values throws rather than falling back to
					// a style.
					throw new ArgumentOutOfRangeException(nameof(milestone.State), milestone.State, null);
			}
		}

		private async Task AnimateMilestoneCompleteAsync(ProgressMapModel model)
		{
			// Needs both opt-ins; otherwise nothing plays and the task completes.
			if (_useMilestoneCompleteAnimation && _useCustomMilestoneStyles)
			{
				// Uses the last Active milestone; the animation view is moved to its EndPosition
				// scaled against model.Max, then that milestone's own view plays its activation.
				var activeMilestone = _milestones.LastOrDefault(m=>m.State == ProgressMilestoneState.Active);
				if (activeMilestone != null)
				{
					await _completeAnimationView.AnimateToPositionAsync(activeMilestone.EndPosition, model.Max);
					await _milestoneViews[_milestones.IndexOf(activeMilestone)].ActivateAnimationAsync();
				}
			}
		}

		private Action<float> GetUpdateProgressAction()
		{
			if (!_useCustomMilestoneStyles)
			{
				return value => _progressBar.Numeric.Value = value;
			}

			// The model-view pairs are fixed when the tween starts, so changes to either list
			// during the tween do not reach the callback.
			var modelViewPair = _milestones.Zip(_milestoneViews, (m, v) => new {Model = m, View = v}).ToArray(_milestones.Count);
			float previousValue = 0;
			return value =>
			{
				_progressBar.Numeric.Value = value;
				// Compares integer parts only; for example, 2.7 to 3.1 gives 3 - 2 = 1 and
				// restyles, while 3.1 to 3.9 gives 0 and skips.
				int delta = (int) value - (int) previousValue;
				previousValue = value;

				if (delta >= 1)
				{
					modelViewPair.ForEach(p =>
					{
						// A completed milestone is restyled only after the bar value has passed
						// its EndPosition.
						if (p.Model.State == ProgressMilestoneState.Completed && p.Model.EndPosition < value)
						{
							p.View.SetItemState(GetItemState(p.Model));
						}
					});
				}
			};
		}
	}
}
