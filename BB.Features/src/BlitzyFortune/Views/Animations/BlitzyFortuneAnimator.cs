/*
 * Collects scene animations into buckets keyed by an enum priority or step, and plays a bucket as
 * one Sequence ordered by key, where animations sharing a key run together as a Parallel. Register
 * methods only add to a bucket. Play methods build the sequence from whatever is registered at the
 * moment they are called. The opening and golden-wheel buckets are cleared after playing. Before
 * the opening sequence is built, highlighting actions are injected into it so that scene
 * highlighting starts at one registered step and is disposed at a later priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Features.BlitzyFortune.Views.Animations
{
	internal class BlitzyFortuneAnimator : IBlitzyFortuneAnimator
	{
		private readonly IBlitzyFortuneSceneHighlighter _highlighter;
		/// <summary>
		/// Each key is one step of the opening sequence, and all actions under that key start
		/// together.
		/// </summary>
		private readonly Dictionary<BlitzyFortuneOpeningAnimationsPriority, List<AbstractAction>> _openingAnimations = new Dictionary<BlitzyFortuneOpeningAnimationsPriority, List<AbstractAction>>();
		private readonly Dictionary<BlitzyFortuneStartSpinWheelAnimationsPriority, List<AbstractAction>> _spinAnimations = new Dictionary<BlitzyFortuneStartSpinWheelAnimationsPriority, List<AbstractAction>>();
		private readonly Dictionary<BlitzyFortuneSwitchFromFinalToRegularWheelAnimationsPriority, List<AbstractAction>> _switchFromFinalToRegularWheelAnimations = new Dictionary<BlitzyFortuneSwitchFromFinalToRegularWheelAnimationsPriority, List<AbstractAction>>();
		private readonly Dictionary<BlitzyFortuneGoldenWheelTransformationStep, List<AbstractAction>> _goldenWheelTransformationActions = new Dictionary<BlitzyFortuneGoldenWheelTransformationStep, List<AbstractAction>>();
		private readonly List<AbstractAction> _celebrationAnimations = new List<AbstractAction>();
		private readonly List<AbstractAction> _showFinalMilestoneSummaryBannerAnimations = new List<AbstractAction>();

		public event Action OpeningAnimationsPlayed = () => { };

		public BlitzyFortuneAnimator(IBlitzyFortuneSceneHighlighter highlighter)
		{
			_highlighter = highlighter;
		}

		/// <summary>
		/// True while any opening step is registered; PlayOpeningAnimationsAsync clears the bucket,
		/// so this becomes false after it runs.
		/// </summary>
		public bool HasOpeningAnimations => _openingAnimations.Any();

		/// <summary>
		/// True when either lock-related opening priority has been registered.
		/// </summary>
		public bool HasEliteUnlockAnimations => _openingAnimations.Any(a => a.Key.In(
			BlitzyFortuneOpeningAnimationsPriority.OpenLockAnimation,
			BlitzyFortuneOpeningAnimationsPriority.UnlockEliteWheelAnimation));

		public void RegisterOpeningAnimation(AbstractAction animation, BlitzyFortuneOpeningAnimationsPriority priority)
		{
			RegisterAnimation(animation, priority, _openingAnimations);
		}

		public async Task PlayOpeningAnimationsAsync(IFramePulse framePulse, CancellationToken token)
		{
			// Must run before PlayAnimationsAsync, because the sequence is built from the
			// dictionary at that call and actions added afterwards would not play.
			SetupOpeningSceneHighlighting();
			await PlayAnimationsAsync(_openingAnimations, framePulse, token);
			// Cleared even on cancellation, so a later call does not replay these steps.
			_openingAnimations.Clear();
			// The event fires only when the sequence completes without the token being cancelled.
			if (token.IsCancellationRequested)
			{
				return;
			}

			OpeningAnimationsPlayed();
		}

		private void SetupOpeningSceneHighlighting()
		{
			// Both closures share one local variable: the start action, added to the milestone
			// step, stores the highlighting handle, and the stop action disposes it when the
			// TransformProgressBarAnimation step plays. DisposeIfNotNull covers the case where the
			// start action never ran.
			if (_openingAnimations.TryGetValue(BlitzyFortuneOpeningAnimationsPriority.MainFishNotFinalMilestoneAnimation,
				out var transformProgressRelatedAnimations))
			{
				IDisposable highlightingWhenMilestoneCollecting = null;
				transformProgressRelatedAnimations.Add(new FuncAction(() =>
				{
					highlightingWhenMilestoneCollecting = _highlighter.GetHighlightingWhenMilestoneCollecting();
				}));
				RegisterOpeningAnimation(new FuncAction(() => highlightingWhenMilestoneCollecting.DisposeIfNotNull()),
					BlitzyFortuneOpeningAnimationsPriority.TransformProgressBarAnimation);
			}

			// Highlighting starts with the lowest fish-tank priority actually registered. For
			// example, if only CollectFishRewardAnimation is present in the range, the start
			// action joins that step.
			if (TryGetOpeningAnimationsForFirstPresentedStepInInterval(BlitzyFortuneOpeningAnimationsPriority.FishTankSizeChangeAnimation,
				BlitzyFortuneOpeningAnimationsPriority.CollectFishRewardAnimation, out var fishTankRelatedAnimations))
			{
				IDisposable highlightingForUpdatesInFishTank = null;
				fishTankRelatedAnimations.Add(new FuncAction(() =>
				{
					highlightingForUpdatesInFishTank = _highlighter.GetHighlightingForUpdatesInFishTank();
				}));
				RegisterOpeningAnimation(new FuncAction(() => highlightingForUpdatesInFishTank.DisposeIfNotNull()),
					BlitzyFortuneOpeningAnimationsPriority.HideRegularWheelAnimation);
			}

			// When no key falls between these two priorities, no highlighting or stop action is
			// added.
			if (TryGetOpeningAnimationsForFirstPresentedStepInInterval(BlitzyFortuneOpeningAnimationsPriority.FirstDayAnimation,
				BlitzyFortuneOpeningAnimationsPriority.UpdateProgressAnimation, out var progressRelatedAnimations))
			{
				IDisposable highlightingWhenProgressUpdating = null;
				progressRelatedAnimations.Add(new FuncAction(() =>
				{
					highlightingWhenProgressUpdating = _highlighter.GetHighlightingWhenProgressUpdating();
				}));
				RegisterOpeningAnimation(new FuncAction(() => highlightingWhenProgressUpdating.DisposeIfNotNull()),
					BlitzyFortuneOpeningAnimationsPriority.MainFishNotFinalMilestoneAnimation);
			}
		}

		public void RegisterStartSpinWheelAnimation(AbstractAction animation, BlitzyFortuneStartSpinWheelAnimationsPriority priority)
		{
			RegisterAnimation(animation, priority, _spinAnimations);
		}

		public Task PlayStartSpinWheelAnimationsAsync(IFramePulse framePulse, CancellationToken token)
		{
			return PlayAnimationsAsync(_spinAnimations, framePulse, token);
		}

		public void RegisterBlackwhiteWedgeCelebrationAnimation(AbstractAction animation)
		{
			_celebrationAnimations.Add(animation);
		}

		public async Task LaunchBlackwhiteWedgeCelebrationAnimationAsync(IFramePulse framePulse, CancellationToken token)
		{
			if (_celebrationAnimations.Any())
			{
				// Parallel completes once all celebration actions finish, and only then is the
				// list emptied.
				await new Parallel(_celebrationAnimations).StartActionAsync(framePulse, token);
				_celebrationAnimations.Clear();
			}
		}

		public void RegisterSwitchFromFinalToRegularWheelAnimation(AbstractAction animation, BlitzyFortuneSwitchFromFinalToRegularWheelAnimationsPriority priority)
		{
			RegisterAnimation(animation, priority, _switchFromFinalToRegularWheelAnimations);
		}

		public Task PlaySwitchFromFinalToRegularWheelAnimationsAsync(IFramePulse framePulse, CancellationToken token)
		{
			return PlayAnimationsAsync(_switchFromFinalToRegularWheelAnimations, framePulse, token);
		}

		public void RegisterGoldenWheelTransformationAction(AbstractAction animation, BlitzyFortuneGoldenWheelTransformationStep step)
		{
			RegisterAnimation(animation, step, _goldenWheelTransformationActions);
		}

		public async Task PlayGoldenWheelTransformationAsync(IFramePulse framePulse, CancellationToken token)
		{
			await PlayAnimationsAsync(_goldenWheelTransformationActions, framePulse, token);
			_goldenWheelTransformationActions.Clear();
		}

		public void RegisterShowFinalMilestoneSummaryBannerAnimations(AbstractAction animation)
		{
			_showFinalMilestoneSummaryBannerAnimations.Add(animation);
		}

		public async Task PlayShowFinalMilestoneSummaryBannerAnimationAsync(IFramePulse framePulse, CancellationToken token)
		{
			await new Parallel(_showFinalMilestoneSummaryBannerAnimations)
				.StartActionAsync(framePulse, token);
		}

		/// <summary>
		/// Null animations are ignored, and a key's list is created the first time that key is
		/// registered.
		/// </summary>
		private static void RegisterAnimation<T>(AbstractAction animation, T priority, Dictionary<T, List<AbstractAction>> animationsByPriority)
		{
			if (animation == null)
			{
				return;
			}

			if (!animationsByPriority.TryGetValue(priority, out var animations))
			{
				animations = new List<AbstractAction>();
				animationsByPriority[priority] = animations;
			}

			animations.Add(animation);
		}

		private static Task PlayAnimationsAsync<T>(Dictionary<T, List<AbstractAction>> animationsByPriority, IFramePulse framePulse, CancellationToken token)
		{
			// Keys are sorted with the default comparer, which orders enums by their numeric
			// values. For example, {A:[x], B:[y,z]} with A < B becomes Sequence(x, Parallel(y,
			// z)).
			var animationSteps = animationsByPriority.OrderBy(kv => kv.Key)
				.Where(kv => kv.Value?.Count > 0)
				.Select(kv => CreateAnimationStep(kv.Value))
				.ToArray();

			if (!animationSteps.Any())
			{
				// With nothing registered, the call completes immediately without touching the
				// frame pulse.
				return Task.CompletedTask;
			}

			return new Sequence(animationSteps).StartActionAsync(framePulse, token);
		}

		private static AbstractAction CreateAnimationStep(IReadOnlyList<AbstractAction> stepAnimations)
		{
			// A single action is used as it is, without a Parallel wrapper.
			return stepAnimations.Count == 1 ? stepAnimations[0] : new Parallel(stepAnimations);
		}

		/// <summary>
		/// Both borders are inclusive. The method returns the list of the smallest registered key
		/// in the range, and false when no key falls in it.
		/// </summary>
		private bool TryGetOpeningAnimationsForFirstPresentedStepInInterval(BlitzyFortuneOpeningAnimationsPriority leftBorder, BlitzyFortuneOpeningAnimationsPriority rightBorder,
			out List<AbstractAction> animations)
		{
			animations = null;
			var priorities = _openingAnimations.Keys
				.Where(k => k >= leftBorder && k <= rightBorder)
				.OrderBy(k => k)
				.ToArray();
			return priorities.Length != 0 && _openingAnimations.TryGetValue(priorities[0], out animations);
		}
	}
}
