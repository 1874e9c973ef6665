/*
 * Runs one round of a pick game: it shows the round, waits for the player to click buttons,
 * reveals each pick and finishes with a result. OnStart runs a fixed chain of steps (intro,
 * prepare, show, start, wait for the restore popup, play, finish); during play each click runs a
 * smaller chain. That chain starts the server request without waiting for it, animates the pick
 * meanwhile, and then waits on RevealPickSource, which RevealScatter completes when the reply
 * arrives. CurrentState is the shared round state; the model's deltas change it and the view
 * redraws from it. Every step is virtual, so subclasses can change single steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.PickGame.Views;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking.Converters.SpinResult;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Networking;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Utils;
using Core;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Features.PickGames.Common.Controllers
{
	internal class PickGameRoundController :
		ControllerWithResultBase<PickGameRoundResultBase>
	{
		[NotNull] protected readonly IPickGameView GameView;
		[NotNull] protected readonly IPickGameRoundView RoundView;
		[NotNull] protected readonly PickGameRoundParams Params;
		[NotNull] protected readonly ISlotDataModelsHolder DataModelsHolder;
		[NotNull] protected readonly IShowPopupCommand ShowPopupCommand;
		[NotNull] protected readonly ISlotErrorHandler SlotErrorHandler;
		[NotNull] protected readonly IPickGameApi Api;
		/// <summary>
		/// Made anew for each pick in ProcessPickAsync, completed by RevealScatter, and awaited by
		/// SetAfterPickStateAsync.
		/// </summary>
		[CanBeNull] protected TaskCompletionSource<IOperationResult> RevealPickSource;
		/// <summary>
		/// Stays null until the first valid server reply; each later valid reply replaces it.
		/// </summary>
		[CanBeNull] protected SpinResultModel PickResult;
		[NotNull] protected GameStateModel CurrentState;
		/// <summary>
		/// Starts as Empty and holds the last non-empty win indicator from a reply, for the final
		/// result.
		/// </summary>
		[NotNull] protected WinIndicatorData PreviousIndicatorData;
		private Task _restorePopupTask;

		public PickGameRoundController(
			[NotNull] PickGameRoundParams parameters,
			[NotNull] ISlotDataModelsHolder dataModelsHolder,
			[NotNull] IShowPopupCommand showPopupCommand,
			[NotNull] ISlotErrorHandler slotErrorHandler,
			[NotNull] IPickGameApi api)
		{
			Params = parameters;
			GameView = Params.GameView;
			RoundView = Params.RoundView;
			DataModelsHolder = dataModelsHolder;
			ShowPopupCommand = showPopupCommand;
			SlotErrorHandler = slotErrorHandler;
			Api = api;
			PreviousIndicatorData = WinIndicatorData.Empty;
		}

		protected override void OnInitialize()
		{
		}

		protected override async void OnStart()
		{
			CurrentState = Params.RoundModel.InitialState;
			// The restore popup runs alongside the first steps of the round; the flow waits for it
			// only after the round has started.
			_restorePopupTask = ShowRestorePopupAsync();
			_restorePopupTask.AvoidUnobserved();
			await CreateRoundFlow().Run();
			// If the round was ended early, for example by a cancelled reveal, no completed result
			// is given.
			if (IsControllerAlive)
			{
				Complete(FormResult());
			}
		}

		protected override void OnStop()
		{
		}

		protected override void OnDispose()
		{
		}

		[NotNull]
		protected virtual Flow CreateRoundFlow() =>
			new Flow(StopToken, "RoundFlow")
				.WithTask(ShowIntroAsync, nameof(ShowIntroAsync))
				.WithTask(PrepareRoundAsync, nameof(PrepareRoundAsync))
				.WithTask(ShowRoundAsync, nameof(ShowRoundAsync))
				.WithTask(StartRoundAsync, nameof(StartRoundAsync))
				.WithTask(WaitForRestorePopupAsync, nameof(WaitForRestorePopupAsync))
				.WithTask(PlayRoundAsync, nameof(PlayRoundAsync))
				.WithTask(FinishRoundAsync, nameof(FinishRoundAsync));

		[NotNull]
		protected virtual Task ShowIntroAsync() =>
			RoundView.ShowIntroAsync();

		[NotNull]
		protected virtual Task PrepareRoundAsync() =>
			RoundView.UpdateWidgetsAsync(CurrentState);

		[NotNull]
		protected virtual Task ShowRoundAsync() =>
			RoundView.StartPlayingAsync();

		[NotNull]
		protected virtual Task StartRoundAsync()
		{
			if (CurrentState.IsRestore)
			{
				RestoreRoundState();
			}

			// Example: a meter scale of 10 and a total bet of 50 give 500; an init amount of 100
			// plus coin wins of 250 give a target of 350. The meter is set from 0, the target and
			// the scaled bet.
			var scale = DataModelsHolder.MachineDataModel.Info.BigWinMeterScale;
			var betAmount = scale * Params.GameModel.TotalBet;
			var winMeterWidget = RoundView.WidgetsProvider.GetWinMeterWidget(Params.RoundModel.Index);
			var targetWinItem = CurrentState.InitAmount + CurrentState.GetTotalWin(PickGameRewardType.Coins);
			var newIndicator = new WinIndicatorData(0f, targetWinItem, betAmount);
			winMeterWidget.SetValue(newIndicator);
			return RoundView.SetStateAsync(CurrentState);
		}

		[NotNull]
		protected virtual Task WaitForRestorePopupAsync() =>
			_restorePopupTask;

		[CanBeNull]
		protected virtual Task ShowRestorePopupAsync() =>
			!Params.RoundModel.InitialState.IsRestore
				? (Task)TaskUtils.CompletedTask
				: ShowPopupCommand.CreateAndShowPopupAsync<IPickGameRescuePopup, Unit>(this);

		protected virtual void RestoreRoundState()
		{
			// For a restored round, picks made before the interruption are shown again.
			var restoredPicks = CurrentState.CurrentRoundPicks;
			if (restoredPicks.IsNullOrEmpty())
			{
				return;
			}

			// Restored picks go on randomly chosen enabled buttons, not on the buttons first
			// clicked. Each view is shown in its static state and disposed at once.
			var buttons = RoundView.ButtonsBundle.GetRandomButtons(PickButtonState.Enabled, restoredPicks.Count);
			for (var i = 0; i < restoredPicks.Count; i++)
			{
				using (var view = CreateItemView(buttons[i], restoredPicks[i]))
				{
					view.Static();
				}
			}
		}

		protected virtual async Task PlayRoundAsync()
		{
			// The model's picks are used in click order: the i-th click always gets the i-th pick
			// model, whichever button is clicked. The loop stops at the first pick that is not
			// playable or when the controller is no longer alive.
			for (var i = 0; i < RoundView.Model.Picks.Length; i++)
			{
				var itemModel = RoundView.Model.Picks[i];
				if (!IsControllerAlive || !itemModel.IsPlayable)
				{
					break;
				}

				EnableAllButtons();
				RoundView.ButtonsBundle.SubscribeEnabled();
				var pickResult = await WaitForPickAsync(RoundView);
				if (!pickResult.IsCompleted)
				{
					// If the wait for a click does not complete, this pick model is skipped and no
					// pick flow runs for it.
					continue;
				}

				// Input is turned off before the pick flow runs, so a second click cannot start
				// another pick while this one is in progress.
				RoundView.ButtonsBundle.UnsubscribeAll();
				DisableAllButtons();
				using (var item = CreateItemView(pickResult.Result, itemModel))
				{
					await CreatePickFlow(i, item).Run();
				}
			}
		}

		protected virtual async Task FinishRoundAsync()
		{
			var unpickedItems = Params.RoundModel.UnpickedItems;
			if (IsControllerAlive && !unpickedItems.IsNullOrEmpty())
			{
				// Items that were never picked are shown on random disabled buttons and dimmed at
				// the same time; their views are disposed only after all dimming ends.
				var buttons = RoundView.ButtonsBundle.GetRandomButtons(PickButtonState.Disabled, unpickedItems.Length);
				var itemsToDim = new List<IPickItemView>();
				for (var i = 0; i < unpickedItems.Length; i++)
				{
					itemsToDim.Add(CreateItemView(buttons[i], unpickedItems[i]));
				}

				await Task.WhenAll(itemsToDim.Select(i => i.DimAsync()));
				foreach (var item in itemsToDim)
				{
					item.Dispose();
				}
			}

			// The outro is skipped when the state says another round follows.
			if (IsControllerAlive && CurrentState.Result != RoundResult.NextRound)
			{
				await ShowOutroAsync();
			}
		}

		[NotNull]
		protected virtual Task ShowOutroAsync() =>
			RoundView.ShowOutroAsync(IsShareAvailable());

		[NotNull]
		protected virtual Flow CreatePickFlow([NotNull] int index, [NotNull] IPickItemView item) =>
			new Flow(StopToken, "PickFlow")
				.WithTask(() => ProcessPickAsync(index, item), nameof(ProcessPickAsync))
				.WithTask(() => AnimatePickAsync(item), nameof(AnimatePickAsync))
				.WithTask(() => SetAfterPickStateAsync(item), nameof(SetAfterPickStateAsync));

		[NotNull]
		protected virtual Task ProcessPickAsync(
			[NotNull] int index,
			[NotNull] IPickItemView item,
			[CanBeNull] ProcessEventRequestArgs args = null)
		{
			// The source must exist before RevealScatter runs, because RevealScatter completes it
			// and SetAfterPickStateAsync awaits it.
			RevealPickSource = new TaskCompletionSource<IOperationResult>();
			RevealScatter(index, args);
			// Returns at once, so the animation step runs while the request is still in progress.
			return TaskUtils.CompletedTask;
		}

		[NotNull]
		protected virtual Task AnimatePickAsync([NotNull] IPickItemView item)
		{
			Task updateTask = TaskUtils.CompletedTask;
			// The on-pick delta is applied right away, so the state and widgets change while the
			// pick animation plays.
			if (item.Model.OnPickDelta != null)
			{
				CurrentState.Update(item.Model.OnPickDelta);
				updateTask = Task.WhenAll
				(
					RoundView.SetStateAsync(CurrentState),
					RoundView.UpdateWidgetsAsync(CurrentState)
				);
			}

			return Task.WhenAll(updateTask, item.PickAsync());
		}

		protected virtual async Task SetAfterPickStateAsync([NotNull] IPickItemView item)
		{
			// Waits for the server reply that RevealScatter reports. A cancelled reveal, or a
			// controller that is no longer alive, leaves the state as it is.
			var result = await RevealPickSource.Task;
			var isCancelled = result.IsCancelled;
			if (isCancelled || !IsControllerAlive)
			{
				return;
			}

			if (item.Model.AfterPickDelta != null)
			{
				CurrentState.Update(item.Model.AfterPickDelta);
			}

			await Task.WhenAll(RoundView.SetStateAsync(CurrentState), RoundView.UpdateWidgetsAsync(CurrentState));
		}

		[NotNull]
		protected virtual Task<OperationResult<IPickButtonView>> WaitForPickAsync(
			[NotNull] IPickGameRoundView round) =>
			TaskUtils.OperationResultFromEvent<IPickButtonView>
			(
				a => round.ButtonsBundle.ButtonClicked += a,
				a => round.ButtonsBundle.ButtonClicked -= a,
				StopToken
			);

		[NotNull]
		protected virtual IPickItemView CreateItemView(
			[NotNull] IPickButtonView button,
			[NotNull] PickItemModel model) =>
			new PickItemView(button).WithModel(model);

		/// <summary>
		/// Async void method, started by ProcessPickAsync and not awaited. It reports its outcome
		/// only through RevealPickSource and, on failure, by completing the controller.
		/// </summary>
		protected virtual async void RevealScatter(int index, [CanBeNull] ProcessEventRequestArgs args)
		{
			var responseResult = await Api.RevealPickAsync(Params.ModuleId, args, StopToken);
			if (responseResult.IsCompleted && IsControllerAlive)
			{
				var spinResult = SpinResultConverter.ToModel(responseResult.Result);
				if (spinResult.IsValid)
				{
					PickResult = spinResult;
					// The waiting pick flow is released before the win meter update, so that
					// update does not hold up the pick.
					RevealPickSource.SetResult(OperationResult.Completed);
					var winIndicatorData = BB.Slots.Common.Flow.Utils.GetWinIndicatorData(spinResult);
					if (!ReferenceEquals(winIndicatorData, WinIndicatorData.Empty))
					{
						PreviousIndicatorData = winIndicatorData;
						await UpdateWinMeterAsync(winIndicatorData);
					}

					return;
				}

				// A reply that cannot be used is reported and then handled like a cancellation
				// below.
				SlotErrorHandler.HandleError(SlotsErrorCode.WheelBonusEndFailed, "Spin result model is invalid.");
			}

			// Reached when the request did not complete, when the controller is no longer alive,
			// or when the reply was invalid. The round ends as cancelled and the waiting pick flow
			// sees a cancelled result.
			Complete(new PickGameRoundCanceledResult(this));
			RevealPickSource.SetResult(OperationResult.Cancelled);
		}

		[NotNull]
		protected virtual Task UpdateWinMeterAsync([NotNull] WinIndicatorData data) =>
			ReferenceEquals(data, WinIndicatorData.Empty)
				? TaskUtils.CompletedTask
				: RoundView.WidgetsProvider.GetWinMeterWidget(Params.RoundModel.Index).UpdateValueAsync(data);

		protected virtual void EnableAllButtons()
		{
			foreach (var button in RoundView.ButtonsBundle.GetButtons(PickButtonState.Disabled))
			{
				button.Enable();
			}
		}

		protected virtual void DisableAllButtons()
		{
			foreach (var button in RoundView.ButtonsBundle.GetButtons(PickButtonState.Enabled))
			{
				button.Disable(true);
			}
		}
		
		protected virtual bool IsShareAvailable()
		{
			var isShareAvailable = false;
			// Sharing is offered if the last reply has a big win wheel action, a big win popup
			// action or feedpost info for the configured event type; before any reply it is false.
			if (PickResult?.Actions.HasBigWinWheelAction == true)
			{
				isShareAvailable = true;
			}
			else if (PickResult?.Actions.HasBigWinPopupAction == true)
			{
				isShareAvailable = true;
			}
			else if (PickResult?.Actions?.TryGetFeedpostInfo(Params.FeedpostEventType, out _) == true)
			{
				isShareAvailable = true;
			}

			return isShareAvailable;
		}

		[NotNull]
		protected virtual PickGameRoundCompletedResult FormResult() => new PickGameRoundCompletedResult(this, PickResult, PreviousIndicatorData, CurrentState, IsShareAvailable());
	}

	/// <summary>
	/// Views, models, module id and feedpost event type that set up one round controller.
	/// </summary>
	internal class PickGameRoundParams
	{
		[NotNull] public IPickGameView GameView;
		[NotNull] public PickGameModel GameModel;
		[NotNull] public IPickGameRoundView RoundView;
		[NotNull] public PickGameRoundModel RoundModel;
		public int InitAmount;
		public int GameIndex;
		public SlotModule ModuleId;
		public BB.Features.Feed.Model.FeedpostEventType FeedpostEventType;
	}
}
