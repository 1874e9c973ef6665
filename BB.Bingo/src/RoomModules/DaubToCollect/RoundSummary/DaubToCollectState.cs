/*
 * Plays the daub-to-collect step of the round summary. The mod view shows the collected daub
 * count, and then each claimed reward is animated flying out. OnEnteringAsync runs the base entry,
 * shows the rewards and exits, but if the token was cancelled during the base step it finishes the
 * state instead. Parameters carries the rewards and daub count built by DaubToCollectStateFactory,
 * and DaubToCollectViewWrapper does the per-node view work.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.SimplePlayable;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.CollectionItems;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils.Threading;

namespace BB.Bingo.RoomModules.DaubToCollect.RoundSummary
{
	internal class DaubToCollectState : SimplePlayableStateBase
	{
		private readonly IBingoSoundPlayer _modsSoundPlayer;
		private readonly Parameters _parameters;
		private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
		private readonly IRoundSummaryRewardItemsFactory _rewardItemsFactory;

		public DaubToCollectState(Parameters parameters, IUiFactory uiFactory,
			IModsSummaryViewFactory modsSummaryViewFactory, IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
			IRoundSummaryRewardsAnimationsFactory animationsFactory, IRoundSummaryRewardItemsFactory rewardItemsFactory,
			IRoundSummaryCollectItemsHandler[] itemsHandlers) : base(parameters,
			uiFactory, modsSummaryViewFactory, modsSoundPlayerProvider, itemsHandlers)
		{
			// The player is chosen for this mod and handed to the view wrapper, so the mod view's
			// sounds come from it.
			_modsSoundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.DaubToCollect);
			_parameters = parameters;
			_animationsFactory = animationsFactory;
			_rewardItemsFactory = rewardItemsFactory;
		}


		public override int Order => 68;


		protected override BingoModifiers Mod => BingoModifiers.DaubToCollect;


		protected override async Task OnEnteringAsync()
		{
			await base.OnEnteringAsync();
			// When cancelled during the base entry, DoFinish is called instead of DoExit and no
			// rewards are shown.
			if (CancellationToken.IsCancellationRequested)
			{
				DoFinish();
				return;
			}

			await ShowRewardsAsync(_parameters.Rewards);
			DoExit();
		}


		protected override Task ShowModViewAsync()
		{
			var modView = new DaubToCollectViewWrapper(ModView, _parameters.CollectedDaubsAmount, StateView,
				_modsSoundPlayer);
			// Tasks are chained in this order: the frame is shown, one icon is revealed per daub,
			// the count text is set and shown, the frame is hidden, and the mod view switches to
			// its item state, all under the state's CancellationToken.
			return new Core.Utils.Flow(CancellationToken, "ShowDaubToViewFlow")
				.WithTask(StateView.ShowAsync)
				.WithTask(() => modView.ShowItemsAmountAsync(CancellationToken))
				.WithTask(() => modView.ShowItemsAmountTextAsync(CancellationToken))
				.WithTask(StateView.HideAsync)
				.WithTask(() => modView.ShowRewardViewAsync(CancellationToken))
				.Run();
		}


		protected override async Task ShowRewardsAsync(IReadOnlyCollection<RewardModel> rewards)
		{
			foreach (var reward in rewards)
			{
				// Rewards of these two types use the collection fly animation; every other type
				// uses the generic accrued fly animation.
				if (reward.Type == (RewardType) 7 || reward.Type == (RewardType) 20)
				{
					await ShowCollectionRewardAsync(reward);
				}
				else
				{
					await _animationsFactory.CreateAccuredFlyRewardAnimation(reward, View, RoundSummaryContext)
						.StartActionAsync(FramePulse, CancellationToken);
				}

				// Cancellation is checked after each reward's animation returns, so any rewards
				// after that one are not shown.
				if (CancellationToken.IsCancellationRequested)
				{
					break;
				}
			}
		}

		private async Task ShowCollectionRewardAsync(RewardModel reward)
		{
			// The fly target size comes from the mod view's collection_ph node, and validation is
			// tagged with the city id and this class's name.
			var parameters =
				new CollectionFlyRewardParameters.Builder(reward.ItemId,
						ModView.Content["collection_ph"].BoundingRect.Size())
					.SetValidationParameters(
						new CollectionItemValidationParameters(RoundSummaryContext.CityInfo.Id,
							GetType().Name)
					)
					.SetCityCollectionType(RoundSummaryContext.CityInfo.CollectionType)
					.SetNotifyFinish(false)
					.Build();
			// If no view can be created, this reward is skipped without an animation.
			if (!_rewardItemsFactory.TryCreateCollectionRewardView(parameters, out var rewardView))
			{
				return;
			}

			// The reward view is disposed once the fly animation ends or throws.
			using (rewardView)
			{
				var collectionTableSize = View.CollectionsTableComponent.CollectionViewSize;
				var flyAnimation = _animationsFactory.CreateAccruedCollectionFlyAnimation(reward, rewardView,
					collectionTableSize, View, RoundSummaryContext);
				await flyAnimation.StartActionAsync(FramePulse, CancellationToken);
			}
		}


		/// <summary>
		/// Adds the collected daub count, taken from the round info, to the base rewards
		/// collection.
		/// </summary>
		public class Parameters : RoundSummaryStateParameters
		{
			public readonly int CollectedDaubsAmount;


			public Parameters(IReadOnlyCollection<RewardModel> rewards, int collectedDaubsAmount) : base(rewards)
			{
				CollectedDaubsAmount = collectedDaubsAmount;
			}
		}
	}
}
