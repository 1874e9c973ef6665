/*
 * Shows and claims one batch of rewards. The id, event and type overloads turn their input into
 * models through the rewards manager. They then meet in the model overload, which builds a
 * per-call Handling and runs a Flow of steps, each included when its settings flag is set.
 * Handling holds the shared state: the fixed batch, the Pending list each step takes from, and the
 * controller whose stop token ends the flow and blocks further claims. Order matters, since a
 * reward taken by one step is never seen by a later one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.CompletedItems;
using BB.Features.CardDiscount;
using BB.Features.Chef.External.CollectIngredients;
using BB.Features.Chef.External.PantryPass;
using BB.Features.Chef.External.StarterPack;
using BB.Features.ChooseYourReward;
using BB.Features.CityFreeRounds;
using BB.Features.CityFreeRounds.Views;
using BB.Features.CityTickets;
using BB.Features.CollectionPass.Common;
using BB.Features.Events;
using BB.Features.GiftCenter.Utils;
using BB.Features.GradualUnlock.FeatureUnlocked;
using BB.Features.Inventory.Popups.Achievements;
using BB.Features.Joker;
using BB.Features.LevelUp;
using BB.Features.Models.Rewards;
using BB.Features.Refund;
using BB.Features.Rewards.Collections;
using BB.Features.Subscriptions.Elite;
using BB.Features.Subscriptions.Elite.Commands;
using Core.Utils;
using Monosyne;

namespace BB.Features.Rewards
{
    /// <summary>
    /// Standard handling of rewards: each field of the settings decides one step, and the steps run
    /// in order, each awaited, so their popups end before the next one and before the caller goes
    /// on. A step takes its rewards out of the ones still to show and claims what it handled
    /// (the level-up popup and the collection flow claim theirs themselves); the last step claims
    /// what is left of the handled rewards. Features' commands are resolved when their step runs:
    /// the collection flow reaches back to this handler through the wheel of offers.
    /// </summary>
    internal class RewardsHandler : IRewardsHandler
    {
        /// <summary>
        /// Source of the stored rewards listed by id, event or type, and the target of every claim;
        /// Handling shares this instance for Take and Claim.
        /// </summary>
        private readonly IRewardsManager _rewardsManager;
        /// <summary>
        /// Each command field is a factory called at the point of use, so the loops for jokers and
        /// elite rewards call it once per reward.
        /// </summary>
        private readonly Func<IShowPopupCommand> _showPopupCommand;
        private readonly Func<IHandleLevelUpCommand> _handleLevelUpCommand;
        private readonly Func<IShowAchievementEarnedPopupCommand> _showAchievementEarnedPopupCommand;
        private readonly Func<ICollectCollectionRewardsCommand> _collectCollectionRewardsCommand;
        private readonly Func<IShowGiftsCollectedCommand> _showGiftsCollectedCommand;
        private readonly Func<IHandleCityTicketRewardsCommand> _handleCityTicketRewardsCommand;
        private readonly Func<IHandleBingoRoundRewardsCommand> _handleBingoRoundRewardsCommand;
        private readonly Func<IShowEliteWelcomePopupCommand> _showEliteWelcomePopupCommand;
        /// <summary>
        /// Unlike its neighbours this is a viewer, used only by the album step to show completed
        /// items.
        /// </summary>
        private readonly Func<IAlbumCompletedItemsViewer> _albumCompletedItemsViewer;
        private readonly Func<IHandleIngredientsRewardsCommand> _handleIngredientsRewardsCommand;
        private readonly Func<IHandlePantryPassRewardsCommand> _handlePantryPassRewardsCommand;
        private readonly Func<IShowChefStarterPackPopupCommand> _showChefStarterPackPopupCommand;
        private readonly Func<IHandleJokerRewardCommand> _handleJokerRewardCommand;
        private readonly Func<IHandleChooseYourRewardCommand> _handleChooseYourRewardCommand;
        private readonly Func<IHandleCardDiscountBoostRewardCommand> _handleCardDiscountBoostRewardCommand;
        private readonly Func<IHandleFeaturesUnlockedCommand> _handleFeaturesUnlockedCommand;
        private readonly Func<IHandleCollectionPassRewardsCommand> _handleCollectionPassRewardsCommand;

        /// <summary>
        /// Only stores the factories; none is called here, so building the handler resolves no
        /// feature command.
        /// </summary>
        public RewardsHandler(
            IRewardsManager rewardsManager,
            Func<IShowPopupCommand> showPopupCommand,
            Func<IHandleLevelUpCommand> handleLevelUpCommand,
            Func<IShowAchievementEarnedPopupCommand> showAchievementEarnedPopupCommand,
            Func<ICollectCollectionRewardsCommand> collectCollectionRewardsCommand,
            Func<IShowGiftsCollectedCommand> showGiftsCollectedCommand,
            Func<IHandleCityTicketRewardsCommand> handleCityTicketRewardsCommand,
            Func<IHandleBingoRoundRewardsCommand> handleBingoRoundRewardsCommand,
            Func<IShowEliteWelcomePopupCommand> showEliteWelcomePopupCommand,
            Func<IAlbumCompletedItemsViewer> albumCompletedItemsViewer,
            Func<IHandleIngredientsRewardsCommand> handleIngredientsRewardsCommand,
            Func<IHandlePantryPassRewardsCommand> handlePantryPassRewardsCommand,
            Func<IShowChefStarterPackPopupCommand> showChefStarterPackPopupCommand,
            Func<IHandleJokerRewardCommand> handleJokerRewardCommand,
            Func<IHandleChooseYourRewardCommand> handleChooseYourRewardCommand,
            Func<IHandleCardDiscountBoostRewardCommand> handleCardDiscountBoostRewardCommand,
            Func<IHandleFeaturesUnlockedCommand> handleFeaturesUnlockedCommand,
            Func<IHandleCollectionPassRewardsCommand> handleCollectionPassRewardsCommand)
        {
            _rewardsManager = rewardsManager;
            _showPopupCommand = showPopupCommand;
            _handleLevelUpCommand = handleLevelUpCommand;
            _showAchievementEarnedPopupCommand = showAchievementEarnedPopupCommand;
            _collectCollectionRewardsCommand = collectCollectionRewardsCommand;
            _showGiftsCollectedCommand = showGiftsCollectedCommand;
            _handleCityTicketRewardsCommand = handleCityTicketRewardsCommand;
            _handleBingoRoundRewardsCommand = handleBingoRoundRewardsCommand;
            _showEliteWelcomePopupCommand = showEliteWelcomePopupCommand;
            _albumCompletedItemsViewer = albumCompletedItemsViewer;
            _handleIngredientsRewardsCommand = handleIngredientsRewardsCommand;
            _handlePantryPassRewardsCommand = handlePantryPassRewardsCommand;
            _showChefStarterPackPopupCommand = showChefStarterPackPopupCommand;
            _handleJokerRewardCommand = handleJokerRewardCommand;
            _handleChooseYourRewardCommand = handleChooseYourRewardCommand;
            _handleCardDiscountBoostRewardCommand = handleCardDiscountBoostRewardCommand;
            _handleFeaturesUnlockedCommand = handleFeaturesUnlockedCommand;
            _handleCollectionPassRewardsCommand = handleCollectionPassRewardsCommand;
        }

        /// <summary>
        /// Resolves the ids through the manager; ToArray fixes the list before any step starts
        /// claiming.
        /// </summary>
        public Task HandleAsync(ControllerBase controller, long[] rewardIds, RewardsHandlerSettings settings = null, IViewContext viewContext = null)
        {
            // The lobby hands on null ids when it has no unlock rewards to show.
            var rewards = rewardIds == null ? Array.Empty<RewardModel>() : _rewardsManager.List(rewardIds).ToArray();

            return HandleAsync(controller, rewards, settings, viewContext);
        }

        /// <summary>
        /// Takes every reward the manager lists for this event at the moment of the call; rewards
        /// added later are not part of this batch.
        /// </summary>
        public Task HandleAsync(ControllerBase controller, RewardEvent rewardEvent, RewardsHandlerSettings settings = null, IViewContext viewContext = null)
        {
            return HandleAsync(controller, _rewardsManager.List(rewardEvent).ToArray(), settings, viewContext);
        }

        /// <summary>
        /// Works like the event overload, filtered by reward type instead.
        /// </summary>
        public Task HandleAsync(ControllerBase controller, RewardType rewardType, RewardsHandlerSettings settings = null, IViewContext viewContext = null)
        {
            return HandleAsync(controller, _rewardsManager.List(rewardType).ToArray(), settings, viewContext);
        }

        /// <summary>
        /// Rewards with a popup of their own that shows them in full go first (refund, level-up,
        /// achievements, collections), then the summary of the rest, then the features' own flows
        /// for what they received; a stopped controller ends the steps and claims nothing more.
        /// </summary>
        public Task HandleAsync(ControllerBase controller, RewardModel[] rewards, RewardsHandlerSettings settings = null, IViewContext viewContext = null)
        {
            // Null settings mean the Default preset, from which every step flag below is then
            // read.
            settings = settings ?? RewardsHandlerSettings.Default;
            // The view context falls back to the controller's own; a new Handling per call keeps
            // separate calls from sharing Pending.
            var handling = new Handling(_rewardsManager, controller, viewContext ?? controller.ViewContext, settings, rewards);

            // Flow gets the controller's stop token, the same one Handling.Claim checks, so
            // stopping the controller both skips the remaining steps and keeps a step cut short
            // from claiming.
            return new Flow(controller.StopToken, nameof(RewardsHandler))
                .WithTask(() => HandleRefundsAsync(handling), settings.HandleRefundRewards)
                .WithTask(() => HandleLevelUpAsync(handling), settings.HandleXpRewards)
                .WithTask(() => HandleAchievementsAsync(handling), settings.AchievementHandlerSettings.HandleRewards)
                .WithTask(() => HandleCollectionsAsync(handling), settings.CollectionRewardsHandlerSettings.HandleCollectionRewards)
                .WithTask(() => ShowGiftsCollectedAsync(handling), settings.MultipleRewardsSettings.HandleRewards)
                .WithTask(() => HandleCityTicketsAsync(handling), settings.CityTicketRewardsSettings.HandleRewards)
                .WithTask(() => HandleBingoRoundsAsync(handling), settings.HandleBingoRoundRewards)
                .WithTask(() => HandleSubscriptionsAsync(handling), settings.HandleSubscriptionRewards)
                .WithTask(() => HandleAlbumsAsync(handling), settings.AlbumHandlerSettings.HandleRewards)
                .WithTask(() => HandleChefAsync(handling), settings.ChefHandlerSettings.HandleRewards)
                .WithTask(() => HandleChefStarterPacksAsync(handling), settings.ChefStarterPackRewardsHandleSettings.HandleRewards)
                .WithTask(() => HandleJokersAsync(handling), settings.HandleJokerRewards)
                .WithTask(() => HandleChooseYourRewardsAsync(handling), settings.HandleChooseYourRewardRewards)
                .WithTask(() => HandleCardDiscountBoostsAsync(handling), settings.HandleCardDiscountBoostRewards)
                .WithTask(() => HandleGradualUnlocksAsync(handling), settings.HandleGradualUnlockRewards)
                .WithTask(() => HandleCollectionPassesAsync(handling), settings.HandleCollectionPassRewards)
                .WithVoid(() => handling.Claim(handling.Take(r => r.Type == RewardType.Stars || r.Type == RewardType.StarsProgress)), settings.HandleStarRewards)
                .WithVoid(() => handling.Claim(handling.Rewards), settings.ClaimRemainingRewards)
                .Run();
        }

        /// <summary>
        /// All refund-event rewards are taken and claimed as one; two refunds of 30 and 20 give one
        /// popup showing 50.
        /// </summary>
        private async Task HandleRefundsAsync(Handling handling)
        {
            var refunds = handling.Take(r => r.Event == RewardEvent.Refund);
            var refundSum = refunds.Sum(r => r.Amount);
            // A sum of zero, as with no refunds at all, skips the popup; the claim below runs
            // either way.
            if (refundSum > 0)
            {
                await _showPopupCommand().CreateAndShowPopupAsync<IRefundPopup, Unit>(handling.ViewContext, handling.Token, popup => popup.WithAmount(refundSum));
            }

            handling.Claim(refunds);
        }

        /// <summary>
        /// The level-up popup claims the level and the rewards it shows; what it leaves (tickets,
        /// stickers, unlocks, chef rewards) stays for the later steps.
        /// </summary>
        private async Task HandleLevelUpAsync(Handling handling)
        {
            // With several level rewards the highest Amount wins, e.g. levels 5 and 6 give 6.
            // OrderBy is stable, so among equal amounts the last in Pending order is chosen.
            var levelReward = handling.Pending.Where(r => r.Type == RewardType.Level).OrderBy(r => r.Amount).LastOrDefault();
            if (levelReward == null)
            {
                return;
            }

            // Only the chosen level reward joins the LevelUp-event rewards; another Level reward
            // from a different event stays pending.
            var levelUpRewards = handling.Pending.Where(r => r == levelReward || r.Event == RewardEvent.LevelUp).ToArray();
            await _handleLevelUpCommand().ExecuteAsync(handling.Controller, levelReward, levelUpRewards);

            // Listed after the popup closes: a level-up reward missing from the store was claimed
            // by the popup, so it is taken from Pending here without a second claim.
            var stored = _rewardsManager.List().ToArray();
            handling.Take(r => levelUpRewards.Contains(r) && !stored.Contains(r));
        }

        /// <summary>
        /// One popup per achievement with the credits and coins it granted, as the lobby's
        /// achievement processing shows them.
        /// </summary>
        private async Task HandleAchievementsAsync(Handling handling)
        {
            // Credits and coins of the Achievement event are grouped with their achievement by
            // GroupId, and a group with no Achievement-type reward is dropped and stays pending.
            // For example GroupId 7 with an achievement and 100 coins gives one popup, while
            // GroupId 8 holding only credits stays for the summary.
            var achievementGroups = handling.Pending
                .Where(r => r.Event == RewardEvent.Achievement &&
                            (r.Type == RewardType.Achievement || r.Type == RewardType.Credits || r.Type == RewardType.Coins))
                .GroupBy(r => r.GroupId)
                .Select(g => g.ToArray())
                .Where(g => g.Any(r => r.Type == RewardType.Achievement))
                .ToArray();

            foreach (var achievementRewards in achievementGroups)
            {
                await _showAchievementEarnedPopupCommand().ExecuteAsync(handling.Controller, achievementRewards, handling.ViewContext);
                // Taken only after its popup, with the group's own Contains as the match, so
                // exactly this group leaves Pending.
                handling.Take(achievementRewards.Contains);
                // With ClaimRewards off the group is taken but not claimed, so only the final
                // ClaimRemainingRewards step can claim it.
                if (handling.Settings.AchievementHandlerSettings.ClaimRewards)
                {
                    handling.Claim(achievementRewards);
                }
            }
        }

        /// <summary>
        /// The collection items and a turn-in's rewards go through the collection flow, which
        /// claims them city by city.
        /// </summary>
        private async Task HandleCollectionsAsync(Handling handling)
        {
            // Taken before the command runs, so the summary and later steps never see these
            // rewards.
            var collectionRewards = handling.Take(r => r.Type.IsCollection() || r.Event == RewardEvent.Turnin);
            if (collectionRewards.Length == 0)
            {
                return;
            }

            var settings = handling.Settings.CollectionRewardsHandlerSettings;
            // The command gets the preset's four collection flags and does the claiming itself,
            // which is why this step never calls Claim.
            var result = await _collectCollectionRewardsCommand().ExecuteAsync(handling.Controller, collectionRewards,
                new CollectCollectionCommandSettings(settings.ShowWheelOfOffersOnCollectionComplete, settings.AlwaysShowSharingPopup,
                    settings.OnlyClaimCollectionItems, settings.IsUserAbleToPlayNowInCity));

            // The postcard is requested by dispatching a bubbling event rather than opened here.
            if (result.ShouldOpenCityPostcard)
            {
                handling.Controller.DispatchBubblingEvent(new ShowCityPostcardEvent(result.CityId));
            }
        }

        /// <summary>
        /// Shows what no popup of its own has shown yet; the features' steps below still handle
        /// theirs after it.
        /// </summary>
        private Task ShowGiftsCollectedAsync(Handling handling)
        {
            // Neither takes nor claims. Pending is copied with ToArray, so the Take calls of the
            // steps that follow do not change the popup's list.
            var settings = handling.Settings.MultipleRewardsSettings;

            return _showGiftsCollectedCommand().ExecuteAsync(handling.Controller, handling.Pending.ToArray(), handling.ViewContext,
                settings.Title, settings.MinimumCountOfRewardsToBeShown);
        }

        /// <summary>
        /// The tickets are claimed before their popups, whose play button opens the ticket's city.
        /// </summary>
        private Task HandleCityTicketsAsync(Handling handling)
        {
            // Taken and claimed whether or not ExecuteCustomHandling is set, so an enabled step
            // always claims the tickets while the controller runs.
            var tickets = handling.Take(r => r.Type == RewardType.RoomTicket);
            handling.Claim(tickets);

            if (tickets.Length == 0 || !handling.Settings.CityTicketRewardsSettings.ExecuteCustomHandling)
            {
                return Task.CompletedTask;
            }

            // Only the tickets' item ids are passed on.
            return _handleCityTicketRewardsCommand().ExecuteAsync(handling.Controller, tickets.Select(t => t.ItemId));
        }

        private async Task HandleBingoRoundsAsync(Handling handling)
        {
            // Bingo rounds and per-mode free rounds share one command and one claim.
            var rounds = handling.Take(r => r.Type == RewardType.BingoRound || r.Type == RewardType.FreeRoundPerMode);
            if (rounds.Length == 0)
            {
                return;
            }

            // Claimed before the popup, so the rounds are claimed whatever the player picks in it.
            handling.Claim(rounds);
            var result = await _handleBingoRoundRewardsCommand().ExecuteAsync(handling.Controller, rounds);

            // Only the Play choice leads to the city postcard, requested by the same bubbling
            // event as in the collection step.
            if (result.PopupResult == FreeRoundPopupResult.Play)
            {
                handling.Controller.DispatchBubblingEvent(new ShowCityPostcardEvent(result.CityId));
            }
        }

        private async Task HandleSubscriptionsAsync(Handling handling)
        {
            // Each elite subscription or boost gets its own welcome popup, shown one after
            // another.
            var eliteRewards = handling.Take(r => r.IsEliteSubscription() || r.IsEliteBoost());
            foreach (var eliteReward in eliteRewards)
            {
                await _showEliteWelcomePopupCommand().ExecuteAsync(handling.Controller, eliteReward, handling.ViewContext, handling.Token);
            }

            // Claimed only after the last popup, so a stop during any of them leaves them all
            // stored.
            handling.Claim(eliteRewards);
        }

        private async Task HandleAlbumsAsync(Handling handling)
        {
            var settings = handling.Settings.AlbumHandlerSettings;
            // With UseOnlyRequestedRewards off, matching rewards stored in the manager but outside
            // this batch are taken too and claimed below with the rest.
            var albumRewards = handling.Take(r => r.IsAlbumReward() || r.ContainsAlbumSticker(), settings.UseOnlyRequestedRewards);
            if (albumRewards.Length == 0)
            {
                return;
            }

            // With ExecuteCustomHandling off the album rewards are claimed without a popup.
            if (settings.ExecuteCustomHandling)
            {
                await _albumCompletedItemsViewer().ShowCompletedItemsAsync(handling.Controller, albumRewards, handling.ViewContext);
            }

            handling.Claim(albumRewards);
        }

        /// <summary>
        /// Ingredients and pantry passes get their popups; the tier progress is claimed only by a
        /// preset that handles it (otherwise it stays stored for the chef's tiers map).
        /// </summary>
        private async Task HandleChefAsync(Handling handling)
        {
            var settings = handling.Settings.ChefHandlerSettings;
            // Because && binds tighter than ||, HandleTierProgress gates only the tier-progress
            // term. As in the album step, UseOnlyRequestedRewards off also pulls in matching
            // stored rewards.
            var chefRewards = handling.Take(r => r.IsChefIngredient() || r.ContainsChefIngredient() || r.IsPantryPass() ||
                                                 r.ContainsPantryPass() || settings.HandleTierProgress && r.IsChefTierProgress(),
                settings.UseOnlyRequestedRewards);

            var ingredients = chefRewards.Where(r => r.IsChefIngredient() || r.ContainsChefIngredient()).ToArray();
            if (ingredients.Length > 0)
            {
                await _handleIngredientsRewardsCommand().ExecuteAsync(handling.Controller, handling.ViewContext, ingredients,
                    ChefCollectIngredientsPopupSettings.Default);
            }

            var pantryPasses = chefRewards.Where(r => r.IsPantryPass() || r.ContainsPantryPass()).ToArray();
            // Skipped when the controller stopped during the ingredients popup; the claim below
            // then does nothing either.
            if (pantryPasses.Length > 0 && !handling.Token.IsCancellationRequested)
            {
                await _handlePantryPassRewardsCommand().ExecuteAsync(handling.Controller, handling.ViewContext, pantryPasses,
                    settings.UseCustomHandling);
            }

            // Claims every taken chef reward, including tier progress, which has no popup of its
            // own in this step.
            handling.Claim(chefRewards);
        }

        private async Task HandleChefStarterPacksAsync(Handling handling)
        {
            // Any number of starter-pack rewards leads to one popup, which gets the preset's
            // FeedpostModel rather than the rewards themselves.
            var starterPacks = handling.Take(r => r.IsChefStarterPack() || r.ContainsChefStarterPack());
            if (starterPacks.Length == 0)
            {
                return;
            }

            await _showChefStarterPackPopupCommand().ExecuteAsync(handling.Controller, handling.ViewContext, handling.Token,
                handling.Settings.ChefStarterPackRewardsHandleSettings.FeedpostModel);
            handling.Claim(starterPacks);
        }

        private async Task HandleJokersAsync(Handling handling)
        {
            // One popup per joker, each claimed right after its own, so a stop leaves the current
            // and later jokers stored.
            foreach (var joker in handling.Take(r => r.Type == RewardType.AlbumJoker))
            {
                // Checked before each popup, so no new one opens once the controller has stopped.
                if (handling.Token.IsCancellationRequested)
                {
                    return;
                }

                await _handleJokerRewardCommand().ExecuteAsync(handling.Controller, joker, handling.ViewContext);
                handling.Claim(new[] { joker });
            }
        }

        private async Task HandleChooseYourRewardsAsync(Handling handling)
        {
            // All choices go into one command call and are claimed together after it.
            var choices = handling.Take(r => r.IsChooseYourReward() || r.ContainsChooseYourReward());
            if (choices.Length == 0)
            {
                return;
            }

            await _handleChooseYourRewardCommand().ExecuteAsync(handling.Controller, handling.ViewContext, choices);
            handling.Claim(choices);
        }

        /// <summary>
        /// The boost is claimed (applied) before its link action runs.
        /// </summary>
        private Task HandleCardDiscountBoostsAsync(Handling handling)
        {
            var boosts = handling.Take(r => r.IsCardDiscountBoostReward());
            if (boosts.Length == 0)
            {
                return Task.CompletedTask;
            }

            handling.Claim(boosts);
            return _handleCardDiscountBoostRewardCommand().ExecuteAsync(handling.Controller, handling.ViewContext, boosts);
        }

        private async Task HandleGradualUnlocksAsync(Handling handling)
        {
            var unlocks = handling.Take(r => r.Type == RewardType.GradualUnlock);
            if (unlocks.Length == 0)
            {
                return;
            }

            // Each unlock's Options.GradualUnlock is read without a null check, and the command
            // gets all unlocked features in one call.
            await _handleFeaturesUnlockedCommand().ExecuteAsync(unlocks.Select(r => r.Options.GradualUnlock.UnlockedFeature),
                handling.Controller, handling.ViewContext, handling.Token);
            handling.Claim(unlocks);
        }

        private async Task HandleCollectionPassesAsync(Handling handling)
        {
            var passes = handling.Take(r => r.IsCollectionPass());
            if (passes.Length == 0)
            {
                return;
            }

            // One call for all passes, claimed together after it.
            await _handleCollectionPassRewardsCommand().ExecuteAsync(handling.Controller, passes, false, handling.ViewContext);
            handling.Claim(passes);
        }

        /// <summary>
        /// One call's rewards: those still to show (Pending) and all of them (Rewards), the chef's
        /// tier progress left out unless the preset handles it.
        /// </summary>
        private sealed class Handling
        {
            /// <summary>
            /// Stopping this controller ends the flow and, through Token, makes every later Claim
            /// do nothing.
            /// </summary>
            public readonly ControllerBase Controller;
            public readonly IViewContext ViewContext;
            public readonly RewardsHandlerSettings Settings;
            /// <summary>
            /// Fixed at construction; the final step claims from it, so a reward taken without
            /// being claimed is still reached there.
            /// </summary>
            public readonly RewardModel[] Rewards;
            /// <summary>
            /// Starts as a copy of Rewards and only shrinks as steps take from it.
            /// </summary>
            public readonly List<RewardModel> Pending;
            private readonly IRewardsManager _rewardsManager;

            public Handling(IRewardsManager rewardsManager, ControllerBase controller, IViewContext viewContext,
                RewardsHandlerSettings settings, RewardModel[] rewards)
            {
                _rewardsManager = rewardsManager;
                Controller = controller;
                ViewContext = viewContext;
                Settings = settings;
                // Tier progress is dropped unless HandleTierProgress is set, so neither the steps
                // nor the final claim see it.
                Rewards = rewards.Where(r => settings.ChefHandlerSettings.HandleTierProgress || !r.IsChefTierProgress()).ToArray();
                Pending = Rewards.ToList();
            }

            public CancellationToken Token => Controller.StopToken;

            /// <summary>
            /// Takes the matching rewards out of those still to show; a step that is not limited to
            /// the requested rewards also takes the matching stored ones.
            /// </summary>
            public RewardModel[] Take(Func<RewardModel, bool> match, bool onlyRequested = true)
            {
                // Materialized before RemoveAll, since removing from Pending while Where still
                // enumerates it would throw.
                var taken = Pending.Where(match).ToList();
                // Removes every Pending item equal to a taken one, duplicates included.
                Pending.RemoveAll(taken.Contains);
                if (!onlyRequested)
                {
                    // Batch rewards are excluded so nothing comes back twice; these stored extras
                    // never enter Pending, so only the taking step handles them.
                    taken.AddRange(_rewardsManager.List().Where(r => match(r) && !Rewards.Contains(r)));
                }

                return taken.ToArray();
            }

            /// <summary>
            /// A stopped controller claims nothing more: what it did not finish showing stays
            /// stored. The manager claims only what is still stored, so nothing is given twice.
            /// </summary>
            public void Claim(IEnumerable<RewardModel> rewards)
            {
                if (!Token.IsCancellationRequested)
                {
                    _rewardsManager.ClaimRewards(rewards);
                }
            }
        }
    }
}
