/*
 * Runs the tips carousel for one waiting period before a round. On start it creates the carousel
 * view and all tip views, then follows the round countdown. The first update above the disable
 * threshold shows the tips and starts an auto-swap timer. An update at or below the threshold
 * hides the tips and drops the countdown subscription. The buttons and the timer move one index
 * around the tip list with wraparound, and each tip shown is reported to the server by name.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.WaitRackTips.Common;
using BB.Bingo.RoomModules.WaitRackTips.Common.Communication.Services;
using BB.Bingo.RoomModules.WaitRackTips.Common.Models;
using BB.Bingo.RoomModules.WaitRackTips.Views;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.WaitRackTips
{
	internal class WaitRackTipsController : ControllerBase
	{
		private readonly IOverlayFactory _overlayFactory;
		private readonly IWaitRackTipsPathResolver _pathResolver;
		private readonly IWaitRackTipsViewsFactory _viewsFactory;
		private readonly IWaitRackTipsCommunicationService _service;
		private readonly WaitRackTipsInfoModel _model;
		private readonly BingoEventAggregator _eventAggregator;

		/// <summary>
		/// Indexed in step with _model.Tips: the same _currentTipIndex selects the view to show and
		/// the name sent to the server.
		/// </summary>
		private List<IWaitRackTip> _tips;
		private IWaitRackTipsView _waitRackTipsView;
		private int _currentTipIndex;
		private GameTimer _timer;
		/// <summary>
		/// Set on first activation so later countdown updates do not activate the tips again.
		/// </summary>
		private bool _tipsShowed;

		public WaitRackTipsController(IWaitRackTipsInfoProvider infoProvider,
			IOverlayFactory overlayFactory, 
		    IWaitRackTipsPathResolver pathResolver, 
			IWaitRackTipsViewsFactory viewsFactory,
			IWaitRackTipsCommunicationService service,
			BingoEventAggregator eventAggregator)
		{
			_overlayFactory = overlayFactory;
			_pathResolver = pathResolver;
			_viewsFactory = viewsFactory;
			_service = service;
			_eventAggregator = eventAggregator;
			// Read once here, so the info provider must already hold a model when this controller
			// is created.
			_model = infoProvider.InfoModel;
			_tips = new List<IWaitRackTip>();
			_currentTipIndex = 0;
		}

		public override bool HasFastInitialization => true;
		protected override void OnInitialize()
		{}

		protected override async void OnStart()
		{
			var widgetResult = await _viewsFactory.CreateTipsCarouselAsync(_pathResolver.ResolveTipsSceneViewPath(), StopToken);
			// On cancellation no view exists, so there is nothing to add or dispose.
			if (widgetResult.IsCancelled)
				return;
			// The controller may have been stopped while awaiting. The new view is not on the
			// canvas yet, so it only needs disposing.
			if (IsControllerDead)
			{
				widgetResult.Result.Dispose();
				return;
			}
		    _waitRackTipsView = widgetResult.Result;
			Canvas.AddChild(_waitRackTipsView);
			// A spinner overlay covers tip creation and is removed when the block exits.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			{
				var tipsResult = await _viewsFactory.CreateTipsAsync(_model.Tips, StopToken);
				// The cast relies on CreateTipsAsync returning a List, which the views factory
				// does in both of its branches.
				_tips = (List<IWaitRackTip>)tipsResult;
			}
			// A stop during tip creation ran ClearTips on the earlier empty list, so the newly
			// created tips are disposed here instead.
			if (IsControllerDead)
			{
				ClearTips();
				return;
			}
			// Subscribing last means countdown updates reach the carousel only after all views
			// exist.
			_eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Subscribe(OnRoundTimerUpdate);
		}

		protected override void OnStop()
		{
			StopTimer();
			UnsubscribeFromTipsEvents();
			if (_waitRackTipsView != null)
			{
				_waitRackTipsView.HideTips();
				Canvas.RemoveChild(_waitRackTipsView);
				_waitRackTipsView.Dispose();
				_waitRackTipsView = null;
			}
			// Also covers stops that happen before DeactivateTips has unsubscribed. Removing a
			// handler that is not subscribed does nothing.
			_eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Unsubscribe(OnRoundTimerUpdate);
			ClearTips();
		}

		protected override void OnDispose()
		{}
		
		private void ShowNextTip()
		{
			var tipIndex = _currentTipIndex + 1;
			// Wraps to the first tip past the end. For example, with 3 tips index 2 + 1 = 3
			// becomes 0.
			_currentTipIndex = tipIndex >= _model.Tips.Length ? 0 : tipIndex;
			_waitRackTipsView.ShowNextTip(_tips[_currentTipIndex]);
			// Gives a tip reached by a button click the full auto-swap interval.
			_timer.Reset();
		}

		private void ShowPreviousTip()
		{
			var tipIndex = _currentTipIndex - 1;
			// With 3 tips, index 0 - 1 = -1 wraps to 2.
			_currentTipIndex = tipIndex < 0 ? _model.Tips.Length - 1 : tipIndex;
			_waitRackTipsView.ShowPreviousTip(_tips[_currentTipIndex]);
			_timer.Reset();
		}

		private void OnTipShowed()
		{
			// Uses the index that ShowNextTip or ShowPreviousTip set before the view raised
			// TipShowed at the end of its animation.
			_service.SendTipName(_model.Tips[_currentTipIndex]);
		}

		private void OnRoundTimerUpdate(int secondsToStart)
		{
			// With SecondsBeforeRoundToDisable at 10, an update of 10 or less hides the tips,
			// while an update of 11 shows them if they are not shown yet.
			if (secondsToStart <= _model.SecondsBeforeRoundToDisable)
			{
				DeactivateTips();
				return;
			}
			if (!_tipsShowed)
				ActivateTips();
		}

		private void ActivateTips()
		{
			_tipsShowed = true;
			// With no tip views, from an empty list or a cancelled creation, only the default
			// state is shown, and no timer or button handlers are set up.
			if (!_tips.Any())
			{
				_waitRackTipsView.ShowDefault();
				return;
			}
			SubscribeOnTipsEvents();
			// Each elapse calls ShowNextTip, which resets this timer.
			_timer = new GameTimer(_model.AutoSwapIntervalMs, Canvas.GetFramePulse());
			_timer.Elapsed += ShowNextTip;
			// Starts from the current index, which is 0 on the first activation.
			_waitRackTipsView.ShowTips(_tips[_currentTipIndex]);
			_timer.Start();
		}

		private void DeactivateTips()
		{
			// Dropping the countdown subscription makes deactivation final for this controller,
			// even if a later update rises above the threshold.
			_eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Unsubscribe(OnRoundTimerUpdate);
			StopTimer();
			UnsubscribeFromTipsEvents();
			_waitRackTipsView.HideTips();
		}

		private void ClearTips()
		{
			foreach (var tip in _tips)
			{
				// Detached before disposal because a tip may still sit in one of the carousel
				// placeholders.
				tip.RemoveFromParentSafe();
				tip.Dispose();
			}
			_tips.Clear();
		}

		private void StopTimer()
		{
			// Null until ActivateTips has run with at least one tip.
			if (_timer != null)
			{
				_timer.Elapsed -= ShowNextTip;
				_timer.Stop();
			}
		}
		
		private void SubscribeOnTipsEvents()
		{
			_waitRackTipsView.NextButtonClicked += ShowNextTip;
			_waitRackTipsView.PreviousButtonClicked += ShowPreviousTip;
			_waitRackTipsView.TipShowed += OnTipShowed;
		}

		private void UnsubscribeFromTipsEvents()
		{
			// The view is null when the stop comes before it was created.
			if (_waitRackTipsView != null)
			{
				_waitRackTipsView.NextButtonClicked -= ShowNextTip;
				_waitRackTipsView.PreviousButtonClicked -= ShowPreviousTip;
				_waitRackTipsView.TipShowed -= OnTipShowed;
			}
		}
	}
}
