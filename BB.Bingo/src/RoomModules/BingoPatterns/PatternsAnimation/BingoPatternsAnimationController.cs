/*
 * Cycles the collected bingo patterns inside a presentation placeholder, showing one at a time. On
 * start it asynchronously creates one view per pattern and adds them all to the placeholder
 * hidden. It then reveals the current one and starts a repeating one-second timer. Each tick hides
 * the current view and shows the next, wrapping after the last. Stop unsubscribes the tick handler
 * and disposes the views, while the timer itself is stopped only on dispose.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.BingoPatterns;
using BB.Bingo.RoomModules.BingoPatterns.Common;
using BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation.Views;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Components;
using Monosyne.Renderers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

#nullable enable
namespace BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation
{
	internal class BingoPatternsAnimationController : ControllerBase
	{
		public class Parameters
		{
			public readonly IBingoPatternsPresentationView PatternsPresentationView;

			public Parameters(IBingoPatternsPresentationView patternsPresentationView)
			{
				PatternsPresentationView = patternsPresentationView;
			}
		}

		/// <summary>
		/// Period of the repeating timer, i.e. how long each pattern stays visible.
		/// </summary>
		public const int PatternAnimationDurationMs = 1000;
		private readonly IBingoPatternsPresentationView _patternsPresentationView;
		private readonly IBingoPatternsInfoProvider _bingoPatternsInfoProvider;
		private readonly IBingoPatternsViewsFactory _bingoPatternsViewsFactory;
		private readonly GameTimer _animationTimer;
		private IReadOnlyList<IBingoPatternView>? _patternsViews;
		/// <summary>
		/// Index into _patternsViews of the view currently shown.
		/// </summary>
		private int _patternIndex;

		private bool PatternsActive => _patternsViews != null;

		public override bool HasFastInitialization => true;

		public BingoPatternsAnimationController(Parameters parameters, IBingoPatternsInfoProvider bingoPatternsInfoProvider, IBingoPatternsViewsFactory bingoPatternsViewsFactory)
		{
			_patternsPresentationView = parameters.PatternsPresentationView;
			_bingoPatternsInfoProvider = bingoPatternsInfoProvider;
			_bingoPatternsViewsFactory = bingoPatternsViewsFactory;
			// The timer is driven by the placeholder's frame pulse and stopped at once so it
			// cannot tick before any views exist.
			_animationTimer = new GameTimer(PatternAnimationDurationMs, _patternsPresentationView.PatternsPlaceholder.GetFramePulse(), GameTimer.TimerMode.Repeat);
			_animationTimer.Stop();
		}

		protected override void OnInitialize()
		{
		}

		protected override async void OnStart()
		{
			await CreateBingoPatternViewsAsync();
			// Views can be null after a cancelled or abandoned creation, and an empty pattern list
			// gives zero views. The liveness check covers a stop that arrived while creation was
			// awaited.
			if (PatternsActive && _patternsViews!.Count > 0 && base.IsControllerAlive)
			{
				((IContentView)_patternsViews![_patternIndex]).Content.Visible = true;
				_animationTimer.Elapsed += (Action)OnTimerElapsed;
				_animationTimer.Start();
			}
		}

		protected override void OnStop()
		{
			if (PatternsActive)
			{
				_animationTimer.Elapsed -= (Action)OnTimerElapsed;
				_patternsViews!.ForEach(delegate(IBingoPatternView view)
				{
					view.RemoveFromParentSafe(ComponentRemoveMode.Dispose);
				});
				_patternsViews = null;
			}
		}

		protected override void OnDispose()
		{
			_animationTimer.Stop();
		}

		/// <summary>
		/// The hide must use _patternIndex before GetNextIndex advances it. Otherwise the old view
		/// would stay visible.
		/// </summary>
		private void OnTimerElapsed()
		{
			((IContentView)_patternsViews![_patternIndex]).Content.Visible = false;
			((IContentView)_patternsViews[GetNextIndex()]).Content.Visible = true;
		}

		private async Task CreateBingoPatternViewsAsync()
		{
			IOperationResult<ViewsSet<IBingoPatternView>> patternViewsSet = await ViewsSetHelper.CreateAllOrDisposeAsync(from pattern in _bingoPatternsInfoProvider.Patterns
				select _bingoPatternsViewsFactory.CreatePatternViewAsync(pattern, base.StopToken), base.StopToken);
			// Returning here leaves _patternsViews null, which keeps PatternsActive false so
			// OnStart neither shows a view nor starts the timer.
			if (patternViewsSet.IsCancelled || base.IsControllerDead)
			{
				return;
			}
			_patternsViews = patternViewsSet.Result.Views;
			foreach (IBingoPatternView patternsView in _patternsViews)
			{
				_patternsPresentationView.PatternsPlaceholder.AddWithScaling(patternsView, StretchMode.UniformToFill);
				// Every view starts hidden. OnStart then reveals only the one at _patternIndex.
				patternsView.Content.Visible = false;
			}
		}

		/// <summary>
		/// Example: with 3 views, index 2 becomes 3, equals Count and wraps to 0.
		/// </summary>
		private int GetNextIndex()
		{
			_patternIndex++;
			if (_patternIndex == _patternsViews!.Count)
			{
				_patternIndex = 0;
			}
			return _patternIndex;
		}
	}
}
