/*
 * Shows the chef BFF chest badge before a round and animates it when the BFF mode changes. OnStart
 * loads the view asynchronously. Only after the view arrives is it added, set to the current mode
 * and subscribed to mode switches. Buying cards cancels a pending load and fades the badge out.
 * Mode-switch animations run one at a time behind a semaphore, and each new switch cancels the
 * previous one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Controllers;
using BB.Features.Chef.External.RoomModule.BffBadge;
using BB.Features.Chef.External.RoomModule.BffBadge.Views;
using BB.Utils;
using Core.Utils;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.Chef.BffBadge
{
	internal class ChefPreGameBffBadgeController : ControllerBase
	{
		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
		private readonly IChefBffBadgeViewFactory _badgeViewFactory;
		private readonly BingoEventAggregator _bingoEventAggregator;
		private readonly int _chefId;
		private readonly SemaphoreSlim _semaphore;
		
		/// <summary>
		/// Cancelled when cards are bought, which aborts the badge view creation started in
		/// OnStart.
		/// </summary>
		private readonly RepeatableCancellationTokenSource _cardsBuyingCancellationTokenSource;
		/// <summary>
		/// Mode the badge currently shows; this value, not the event's from argument, is where each
		/// animation starts.
		/// </summary>
		private int _currentBffMode;
		private IChefBffBadgeView _badgeView;
		private CancellationTokenSource _switchTokenSource;

		public ChefPreGameBffBadgeController(IBffModuleInfoProvider bffModuleInfoProvider,
			IChefBffBadgeViewFactory badgeViewFactory, BingoEventAggregator bingoEventAggregator)
		{
			_bffModuleInfoProvider = bffModuleInfoProvider;
			_badgeViewFactory = badgeViewFactory;
			_bingoEventAggregator = bingoEventAggregator;
			_chefId = bffModuleInfoProvider.Model.Badge.Id;
			_currentBffMode = _bffModuleInfoProvider.GetCurrentModeIndex();
			_semaphore = new SemaphoreSlim(1);
			_cardsBuyingCancellationTokenSource = new RepeatableCancellationTokenSource();
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
		}

		protected override async void OnStart()
		{
			_bingoEventAggregator.Room.CardsBuying.Subscribe(CardsOnBuying);
			
			var token = CancellationTokenSource
				.CreateLinkedTokenSource(_cardsBuyingCancellationTokenSource.Token, StopToken).Token;
			var result = await _badgeViewFactory.CreateAsync(_chefId, token);
			if (result.IsCompleted)
			{
				_badgeView = result.Result;
				Canvas.AddChild(_badgeView);
				_badgeView.ShowChestStatic(_bffModuleInfoProvider.GetCurrentModeIndex());
				_bffModuleInfoProvider.ModeSwitched += OnModeSwitched;
			}
		}

		protected override void OnStop()
		{
			_bffModuleInfoProvider.ModeSwitched -= OnModeSwitched;
			_bingoEventAggregator.Room.CardsBuying.Unsubscribe(CardsOnBuying);
			
			Canvas.RemoveChild(_badgeView, ComponentRemoveMode.EaseShow);
		}

		protected override void OnDispose()
		{
			_semaphore.Dispose();
		}

		private void OnModeSwitched(int from, int to)
		{
			_switchTokenSource?.Cancel();
			// Example: a switch from 0 to 1 followed quickly by one from 1 to 2 cancels the first
			// animation. The second then animates from 1 to 2, because _currentBffMode was already
			// set to 1.
			_switchTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
			AnimateBadge(_currentBffMode, to, _switchTokenSource.Token);
			_currentBffMode = to;
		}

		private async void AnimateBadge(int oldIndex, int newIndex, CancellationToken token)
		{
			if(oldIndex==newIndex)
				return;
			var acquired = false;
			try
			{
				await _semaphore.WaitAsync(token);
				acquired = true;
				// The old chest hides before the new one shows. Racing the flow against the token
				// lets cancellation end the wait without waiting for the flow to finish.
				var flow = new Flow(token, "AnimateBadgeFlow")
					.WithTask(()=>_badgeView.HideChestAsync(oldIndex), "HideChest")
					.WithTask(()=>_badgeView.ShowChestAsync(newIndex), "ShowChest");
				await Task.WhenAny(
					TaskUtils.FromCancellationToken(token, null),
					flow.Run());
			}
			catch (OperationCanceledException) when (token.IsCancellationRequested || !IsControllerAlive)
			{
			}
			finally
			{
				// Releases only if the wait succeeded, and not once the dispose token is
				// cancelled, since OnDispose disposes the semaphore.
				if(acquired && !DisposeToken.IsCancellationRequested)
					_semaphore.Release();
			}
		}
		private void CardsOnBuying(int cards)
		{
			_cardsBuyingCancellationTokenSource.Cancel();
			_badgeView?.FadeOut();
		}
	}
}
