/*
 * Base for controllers that animate a switch between modes in the purchase bundles rack. On start
 * it records the current mode index and awaits a subclass-created animation view. It adds that
 * view over the card selection rack, and only then subscribes to mode-switch events. Each switch
 * to a different index plays an animation from the old index to the new one, cancelling any
 * animation still running. On stop it unsubscribes and destroys the view, but only if setup
 * produced one.
 */
using System.Threading;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Controllers;
using BB.Utils;
using Core;
using Monosyne.Components;

namespace BB.Bingo.RoomBasis.Bff.Modes
{
	internal abstract class PreRoundChangeModeControllerBase : ControllerBase
	{
		private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
		private readonly BingoEventAggregator _eventAggregator;
		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
		
		private IPreRoundChangeModeAnimationView _changeModeAnimationView;
		private CancellationTokenSource _modeSelectionTokenSource;
		private int _currentModeIndex;
		
		protected PreRoundChangeModeControllerBase(IBingoRoomLayoutView bingoRoomLayoutView,
		                                           BingoEventAggregator eventAggregator,
		                                           IBffModuleInfoProvider bffModuleInfoProvider)
		{
			_bingoRoomLayoutView = bingoRoomLayoutView;
			_eventAggregator = eventAggregator;
			_bffModuleInfoProvider = bffModuleInfoProvider;
		}

		public override bool HasFastInitialization => true;

		private bool IsAnimationViewActive => _changeModeAnimationView != null;

		protected override void OnInitialize()
		{
		}

		protected override async void OnStart()
		{
			_currentModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
			await SetupAnimationViewAsync();
			
			// OnStart is async void, so the controller may have stopped during the await;
			// subscribing only when the view exists and the controller is alive keeps OnStop's
			// unsubscribe in step.
			if (IsAnimationViewActive && IsControllerAlive)
			{
				_eventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
			}
		}

		protected override void OnStop()
		{
			if (IsAnimationViewActive)
			{
				_eventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
				RemoveModeAnimationView();
			}
		}

		protected override void OnDispose()
		{
		}

		protected abstract System.Threading.Tasks.Task<OperationResult<IPreRoundChangeModeAnimationView>>
			CreateChangeModeAnimationViewAsync(CancellationToken token);

		private void OnPurchaseBundlesModeSwitched(int modeIndex)
		{
			if (_currentModeIndex == modeIndex)
			{
				return;
			}

			var oldModeIndex = _currentModeIndex;
			_currentModeIndex = modeIndex;
			ShowChangeModeAnimation(oldModeIndex, modeIndex);
		}

		private async void ShowChangeModeAnimation(int oldModeIndex, int newModeIndex)
		{
			// The previous source is nulled when its own animation finishes, so only a
			// still-running animation is cancelled here. Linking to StopToken means stopping the
			// controller also cancels the animation.
			_modeSelectionTokenSource?.Cancel();
			var tokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
			_modeSelectionTokenSource = tokenSource;
			using (tokenSource)
			{
				await _changeModeAnimationView.ChangeModeAsync(oldModeIndex, newModeIndex, tokenSource.Token);
			}
			// Cleared after the await, only if no newer animation has started meanwhile.
			if (_modeSelectionTokenSource == tokenSource)
			{
				_modeSelectionTokenSource = null;
			}
		}

		private async System.Threading.Tasks.Task SetupAnimationViewAsync()
		{
			var animationViewOperation = await CreateChangeModeAnimationViewAsync(StopToken);
			// A cancelled creation, or a controller that died during the await, leaves the view
			// null; a view that was created is disposed instead of being attached.
			if (animationViewOperation.IsCancelled || IsControllerDead)
			{
				animationViewOperation.DisposeIfCompleted();
				return;
			}

			_changeModeAnimationView = animationViewOperation.Result;
			// The max mode index is zero-based, so a max index of 2 sets 3 modes.
			_changeModeAnimationView.SetModesCount(_bffModuleInfoProvider.GetMaxModeIndex() + 1);
			_bingoRoomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder().AddChild(_changeModeAnimationView);
		}

		private void RemoveModeAnimationView()
		{
			_changeModeAnimationView.RemoveFromParent(ComponentRemoveMode.Destroy);
			_changeModeAnimationView = null;
		}
	}
}
