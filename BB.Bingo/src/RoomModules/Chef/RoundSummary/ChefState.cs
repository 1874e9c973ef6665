/*
 * Runs the chef-ingredients step of the round summary. It configures the view with the ingredient
 * rewards, shows and scrolls them, offers sharing until a timer ends, then hides them. The steps
 * come from a lazy iterator and are awaited one by one, so each starts only after the previous one
 * has finished. Whatever the outcome, the state exits at the end. Pressing share runs the
 * feed-post sharing command with the post the factory built.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Chef.RoundSummary.Views;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using Core.Utils;
using XLog;

namespace BB.Bingo.RoomModules.Chef.RoundSummary
{
	internal class ChefState : RoundSummaryStateWithShare<IChefIngredientsStateView>
	{
		public class Parameters : RoundSummaryStateParameters
		{
			public readonly FeedpostModel FeedpostModel;
			public readonly IReadOnlyCollection<RewardModel> Ingredients;

			/// <summary>
			/// The base gets an empty reward array and the ingredients are kept in their own field,
			/// so the base state receives none of them as its rewards.
			/// </summary>
			public Parameters(IReadOnlyCollection<RewardModel> ingredients, FeedpostModel feedpostModel) : base(
				Array.Empty<RewardModel>())
			{
				Ingredients = ingredients;
				FeedpostModel = feedpostModel;
			}
		}
	
		private static readonly Logger Log = LogManager.Default.GetLogger("ChefState");
		private readonly Parameters _parameters;
		private readonly IFeedpostSharingCommand _feedpostSharingCommand;

		public ChefState(
			Parameters parameters,
			IUiFactory uiFactory,
			IRoundSummaryCollectItemsHandler[] itemsHandlers,
			IFeedpostSharingCommand feedpostSharingCommand, IRoundSummarySettings roundSummaryShareStateSettings
		)
			: base(parameters, uiFactory, itemsHandlers, roundSummaryShareStateSettings)
		{
			_parameters = parameters;
			_feedpostSharingCommand = feedpostSharingCommand;
		}
		
		public override int Order => 71;

		protected override async Task OnEnteringAsync()
		{
			try
			{
				// GetEnteringActions is an iterator, so each task is created only when the loop
				// asks for the next one, which keeps the steps strictly in sequence.
				foreach (Task action in GetEnteringActions())
				{
					await action.WithFastCancellation(CancellationToken);
				}
			}
			catch (OperationCanceledException) when (CancellationToken.IsCancellationRequested)
			{
				// The finally block still runs after this return, so DoExit is called on
				// cancellation too.
				return;
			}
			catch (InvalidOperationException ex)
			{
				Log.Warn($"Chef summary state was skipped. Reason: {ex.Message}");
			}
			finally
			{
				DoExit();
			}
		}

		protected override async void OnShareButtonClicked()
		{
			base.OnShareButtonClicked();

			await _feedpostSharingCommand.ExecuteAsync(Controller, _parameters.FeedpostModel);
		}

		private IEnumerable<Task> GetEnteringActions()
		{
			yield return base.OnEnteringAsync();
			yield return StateView.ConfigureAsync(_parameters.Ingredients);
			yield return StateView.ShowIngredientsAsync();
			yield return StateView.ScrollAsync();
			yield return WaitAndShowShareButtonsAsync();
			yield return WaitForShareTimerEndAsync();
			yield return StateView.HideIngredientsAsync();
		}
	}
}
