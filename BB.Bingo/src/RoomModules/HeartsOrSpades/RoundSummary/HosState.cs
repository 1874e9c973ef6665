/*
 * Runs the Hearts or Spades step of the round summary. OnEnteringAsync loads the mod's summary
 * view, fills it with the ladder levels and plays the intro. When the ladder's last level is won,
 * it also plays the big-win animation, with an optional banner of extra rewards. It then flies
 * each reward out of the view's reward holder through the animator. For other wins that carry
 * extra rewards, it also animates a promo banner before exiting. The steps run one after another,
 * wait on the view's ReadyToShowRewards event between phases and check cancellation after the
 * awaits. OnExitingAsync hides whichever variant was shown and detaches the view.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.HeartsOrSpades.Common;
using BB.Bingo.RoomModules.HeartsOrSpades.Common.Models;
using BB.Bingo.RoomModules.HeartsOrSpades.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Layouts.Segments;
using Monosyne.Renderers;

namespace BB.Bingo.RoomModules.HeartsOrSpades.RoundSummary
{
	internal class HosState : RoundSummaryState<IRoundSummaryFrameStateView>
	{
		private const string ShowBigRewardSoundId = "sound_summary_big";
		private const string ShowLevelRewardSoundId = "sound_summary_intro";
		private const string RewardSoundId = "sound_summary_reward";

		/// <summary>
		/// Levels is the whole ladder, and IsBigReward is set by HosStatesFactory when the ladder's
		/// last level is the highest one won. A null AdditionalRewards means no extra-rewards
		/// banner is built.
		/// </summary>
		public new class Parameters : RoundSummaryStateParameters
		{
			public readonly IReadOnlyList<HosLevelModel> Levels;
			public readonly bool IsBigReward;
			public readonly IReadOnlyList<RewardModel> AdditionalRewards;

			public Parameters(IReadOnlyCollection<RewardModel> rewards,
				IReadOnlyList<HosLevelModel> levels, bool isBigReward, IReadOnlyList<RewardModel> additionalRewards) : base(rewards) 
			{
				Levels = levels;
				IsBigReward = isBigReward;
				AdditionalRewards = additionalRewards;
			}
		}

		private readonly Parameters _parameters;
		private readonly IModsSummaryViewFactory _modsSummaryViewFactory;
		private readonly IHosAnimator _hosAnimator;
		private readonly IHosViewsFactory _hosViewsFactory;
		private readonly IBingoSoundPlayer _hosSoundPlayer;
		
		/// <summary>
		/// Assigned during OnEnteringAsync and used by every later step, including OnExitingAsync.
		/// </summary>
		private IHosRewardSummaryView _modView;

		public HosState(Parameters parameters,
			IUiFactory uiFactory, IRoundSummaryCollectItemsHandler[] itemsHandlers,
			IModsSummaryViewFactory modsSummaryViewFactory, IHosAnimator hosAnimator,
			IFeatureModsSoundPlayerProvider soundPlayerProvider, IHosViewsFactory hosViewsFactory)
			: base(parameters, uiFactory, itemsHandlers)
		{
			_parameters = parameters;
			_modsSummaryViewFactory = modsSummaryViewFactory;
			_hosAnimator = hosAnimator;
			_hosViewsFactory = hosViewsFactory;
			
			// The player is resolved once for the Hearts or Spades modifier, and every sound in
			// this state goes through it.
			_hosSoundPlayer = soundPlayerProvider.Provide(BingoModifiers.HeartsOrSpades);
		}

		public override int Order => 11;

		protected override async Task OnEnteringAsync()
		{
			await base.OnEnteringAsync();
			var modViewResult = await _modsSummaryViewFactory.GetSummaryViewAsync<IHosRewardSummaryView>(
				BingoModifiers.HeartsOrSpades, CancellationToken);

			if (modViewResult.IsCancelled)
			{
				DoFinish();
				return;
			}

			_modView = modViewResult.Result;

			if (CancellationToken.IsCancellationRequested)
			{
				DoExit();
				return;
			}

			StateView.SetView(_modView);
			StateView.SetFlyRewardContainer(_modView);
			// The levels must be set before ShowModView, because HideWonLevels reads the ladder's
			// level views.
			await _modView.SetLevelsAsync(_parameters.Levels, CancellationToken);

			if (CancellationToken.IsCancellationRequested)
			{
				DoExit();
				return;
			}

			ShowModView();
			// The later steps wait here until the view raises ReadyToShowRewards.
			await TaskUtils.FromEvent(e => _modView.ReadyToShowRewards += e, e => _modView.ReadyToShowRewards -= e);

			if (_parameters.IsBigReward)
			{
				var isBannerActive = _parameters.AdditionalRewards != null;

				// The banner table is sized to the big-win rack's holder and icon sizes, and it is
				// attached before ShowBigWin(isBannerActive) is called.
				if (isBannerActive)
				{
					var bannerTableViewResult = await LoadRewardsBannerViewAsync(
						_modView.BigWinRack.RewardsHolderSize, _modView.BigWinRack.RewardIconSize);
					if (!bannerTableViewResult.IsCompleted)
					{
						DoExit();
						return;
					}

					_modView.BigWinRack.SetBannerView(bannerTableViewResult.Result);
				}

				ShowBigWinRewardAnimation(isBannerActive);
				// The same event is awaited a second time, after the big-win animation has been
				// started.
				await TaskUtils.FromEvent(e => _modView.ReadyToShowRewards += e, e => _modView.ReadyToShowRewards -= e);
			}

			if (CancellationToken.IsCancellationRequested)
			{
				DoExit();
				return;
			}

			await ShowRewardsAsync();
			DoExit();
		}

		/// <summary>
		/// Builds a centered reward table filled with AdditionalRewards, with the rack as their
		/// destination. When there are no additional rewards, or the factory call is cancelled, it
		/// returns a result built without a value. Both callers test that result with IsCompleted
		/// and answer a failure with DoExit.
		/// </summary>
		private async Task<OperationResult<IRewardsTableView>> LoadRewardsBannerViewAsync(Size rewardsHolderSize, Size rewardIconSize)
		{
			if (_parameters.AdditionalRewards != null)
			{
				var rewardTableResult = await _hosViewsFactory.CreateRewardTableViewAsync(rewardsHolderSize,
					rewardIconSize, SegmentAlignMode.Center,
					SegmentAlignMode.Center, CancellationToken);
				
				if (!rewardTableResult.IsCancelled)
				{
					var rewardTableView = rewardTableResult.Result;
					rewardTableView.AddRewards(_parameters.AdditionalRewards, RewardDestination.Rack);
					return new OperationResult<IRewardsTableView>(rewardTableView);
				}
			}

			return new OperationResult<IRewardsTableView>();
		}

		/// <summary>
		/// The mod view is hidden first, then the frame view, and only then is the mod view removed
		/// from its parent before the base cleanup runs.
		/// </summary>
		protected override async Task OnExitingAsync()
		{
			await HideModeViewAsync();
			await StateView.HideAsync();
			_modView.RemoveFromParent();

			await base.OnExitingAsync();
		}

		/// <summary>
		/// StateView.Static() is called before the intro sound and the view's Play, and the
		/// ladder's won levels are restyled afterwards.
		/// </summary>
		private void ShowModView()
		{
			StateView.Static();
			_hosSoundPlayer.PlaySound(ShowLevelRewardSoundId, false, false, true);
			_modView.Play();
			HideWonLevels();
		}

		private void ShowBigWinRewardAnimation(bool isBannerActive)
		{
			_hosSoundPlayer.PlaySound(ShowBigRewardSoundId, false, false, true);
			_modView.ShowBigWin(isBannerActive);
		}

		/// <summary>
		/// Uses the big-win hide exactly when OnEnteringAsync showed the big-win animation, so the
		/// hide matches what is on screen.
		/// </summary>
		private Task HideModeViewAsync()
		{
			if (!_parameters.IsBigReward) return _modView.HideAsync();
			
			return _modView.HideBigWinAsync();
		}

		/// <summary>
		/// Rewards fly one at a time in the given order, which HosStatesFactory arranges so the won
		/// level's reward comes first.
		/// </summary>
		private async Task ShowRewardsAsync()
		{
			if (!_parameters.IsBigReward)
			{
				// For a normal win, the ladder first plays the win on the highest won level. With
				// levels [won, won, lost], the index is 1.
				var lastWonLevelIndex = _parameters.Levels.LastIndexOf(l => l.IsWon);
				await _modView.ShowWonLevelAsync(lastWonLevelIndex);
			}

			// The holder's own reward icon is hidden before the rewards fly out of it.
			_modView.RewardHolder.HideRewardView();

			foreach (var reward in _parameters.Rewards)
			{
				// The reward sound plays only for normal wins, and never for HosReal rewards.
				if (reward.Type != RewardType.HosReal && !_parameters.IsBigReward)
				{
					_hosSoundPlayer.PlaySound(RewardSoundId, false, false, false);
				}

				await _hosAnimator.GetAccuredFlyRewardAnimation(reward, _modView.RewardHolder, View, RoundSummaryContext).StartActionAsync(FramePulse);
			}

			await ShowWinSummaryBannerAsync();
		}

		/// <summary>
		/// Runs only for a normal win that has additional rewards. The promo banner of the highest
		/// won level receives the extra-rewards table, and its summary win action is awaited. A big
		/// win shows its banner on the big-win rack instead.
		/// </summary>
		private async Task ShowWinSummaryBannerAsync()
		{
			if (!_parameters.IsBigReward && _parameters.AdditionalRewards != null)
			{
				var lastWonLevelIndex = _parameters.Levels.LastIndexOf(l => l.IsWon);
				var banner = _modView.Ladder.GetPromoBanner(lastWonLevelIndex);

				var bannerTableResult = await LoadRewardsBannerViewAsync(
					banner.RewardsHolderSize, banner.RewardIconSize);

				if (!bannerTableResult.IsCompleted)
				{
					DoExit();
					return;
				}

				banner.AddRewardView(bannerTableResult.Result);
				await banner.GetSummaryWinAction().StartActionAsync(FramePulse);
			}
		}

		/// <summary>
		/// Walks the levels in order and disables the view of each won level. At the first level
		/// not won, it activates the view just before it and stops. With [won, won, lost, lost],
		/// views 0 and 1 are disabled, then view 1 is activated. The last level is never checked,
		/// and indexes beyond the view count are skipped.
		/// </summary>
		private void HideWonLevels()
		{
			var levelsModels = _parameters.Levels;
			var levelsViews = _modView.Ladder.LevelsViews;

			for (var i = 0; i < levelsModels.Count - 1 && i < levelsViews.Count; i++)
			{
				if (levelsModels[i].IsWon)
				{
					levelsViews[i].Disable();
				}
				else
				{
					levelsViews[i - 1].Activate();
					return;
				}
			}
		}
	}
}
