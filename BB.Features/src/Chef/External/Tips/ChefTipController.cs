/*
 * Shows one tip and completes with a result. On start it subscribes to the tip events, creates a
 * stopped timer for the model's show duration, builds the view through the subclass and shows it.
 * The timer starts only once the show animation finishes. Timer expiry, a hide request or a
 * subclass call to Hide animates the view out and completes the controller. A show-tips
 * cancellation only hides the view's button. Stop undoes the subscriptions and removes the view.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Infrastructure.Results;
using BB.Features.Chef.External.Tips.Models;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Features.Chef.External.Tips
{
	public abstract class ChefTipController : ControllerWithResultBase<ChefTipControllerResultBase>
	{
		private static readonly Logger Log = LogManager.Default.GetLogger("ChefTipController", null);

		private readonly ChefExternalTipModel _tipModel;
		private readonly IChefTipsEventsProducer _tipsEventsProducer;
		
		private GameTimer _timer;
		private IChefTipView _view;
		private bool _isShowTipsCancellationRequested;
		
		protected ChefTipController(ChefExternalTipModel tipModel, IChefTipsEventsProducer tipsEventsProducer)
		{
			_tipModel = tipModel;
			_tipsEventsProducer = tipsEventsProducer;
		}
		
		protected abstract void SendImpression();
		protected abstract void OnButtonClicked();
		protected abstract Task<OperationResult<IChefTipView>> CreateTipViewAsync();
		
		public override bool HasFastInitialization => true;

		protected override void OnInitialize() { }
		
		protected override async void OnStart()
		{
			_tipsEventsProducer.ShowTipsCancellationRequested += OnShowTipsCancellationRequested;
			_tipsEventsProducer.HideTipRequested += OnHideTipRequested;
			
			_timer = new GameTimer(_tipModel.ShowDurationMs, Canvas.GetFramePulse());
			// Created stopped so the show duration counts from the end of the show animation in
			// ShowView, not from controller start.
			_timer.Stop();
			_timer.Elapsed += OnTimerEnd;
			
			var result = await CreateTipViewAsync();
			if (result.IsCompleted)
			{
				var tipView = result.Result;
				_view = tipView;
				_view.ButtonClicked += OnButtonClicked;

				ShowView();
			}
			else if (!StopToken.IsCancellationRequested)
			{
				// A view that failed to build while the controller is still running is logged and
				// cancels the controller; a failure caused by stopping stays silent.
				Log.Error("ChefTipBannerView is not created");
				Cancel();
			}
		}

		protected override void OnStop()
		{
			_tipsEventsProducer.ShowTipsCancellationRequested -= OnShowTipsCancellationRequested;
			_tipsEventsProducer.HideTipRequested -= OnHideTipRequested;
				
			if (_view != null)
			{
				_view.ButtonClicked -= OnButtonClicked;
				Canvas.RemoveChild(_view);
			}
			
			_timer.Stop();
			_timer.Elapsed -= OnTimerEnd;
		}

		protected async void Hide(ChefTipControllerResultBase result)
		{
			// Without a view there is nothing to animate, so the controller completes at once with
			// the given result.
			if (_view != null)
			{
				_timer.Stop();
				await _view.HideAsync();
			}

			Complete(result);
		}
		
		protected override void OnDispose() { }

		protected virtual Task ShowViewAsync()
		{
			return _view.ShowAsync();
		}
		
		private void OnShowTipsCancellationRequested()
		{
			// The flag is kept so a view created after the request also hides its button, through
			// the call in ShowView.
			_isShowTipsCancellationRequested = true;
			UpdateHideButtonVisibility();
		}

		private void OnHideTipRequested()
		{
			Hide(ChefTipControllerCloseResult.Default);
		}
		
		private async void ShowView()
		{
			SendImpression();
			Canvas.AddChild(_view);
			UpdateHideButtonVisibility();
			
			await ShowViewAsync();
			// Stop may have run during the show animation, and the timer is started only for a
			// live controller.
			if (IsControllerDead)
			{
				return;
			}

			_timer.Start();
		}

		private void UpdateHideButtonVisibility()
		{
			if (_isShowTipsCancellationRequested)
			{
				_view?.HideButton();
			}
		}
		
		private void OnTimerEnd()
		{
			Hide(ChefTipControllerCloseResult.Default);
		}
	}
}
