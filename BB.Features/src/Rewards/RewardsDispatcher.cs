/*
 * Routes granted rewards to the per-feature handlers exposed by the user info event dispatcher,
 * choosing the handler and the reward fields it reads by reward type. A full reward model first
 * passes through every pre-dispatch processor that wants to intercept it and is then dispatched by
 * a type switch. A bare type and amount take a narrower switch that rejects item-bearing types.
 * Reward containers are unpacked one level: during dispatch only their mini-game point types are
 * handed on, while claim finish flattens them alongside top-level rewards, groups everything by
 * type, sends batch notifications and re-dispatches container boosts.
 */
using System.Linq;
using BB.Features.Boosts.Models;
using BB.Features.MapMilestones.Models;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Features.Rewards;
using BB.Features.SecondChance;
using BB.Features.Subscriptions.Models;
using BB.Features.User.Inventory;
using BB.Utils;
using PowerUpType = BB.Features.PowerUps.Models.PowerUpType;

namespace BB.Features.Rewards
{
    public class RewardsDispatcher : IRewardsDispatcher
    {
        /// <summary>
        /// Facade whose per-feature members do the actual granting; this class only picks which
        /// member to call and which reward fields to pass.
        /// </summary>
        private readonly IUserInfoEventDispatcher _dispatcher;
        /// <summary>
        /// Hooks consulted in array order before each full-model dispatch; an empty array means
        /// rewards go straight to the type switch.
        /// </summary>
        private readonly IRewardPreDispatchProcessor[] _processors;


        public RewardsDispatcher(IUserInfoEventDispatcher dispatcher, IRewardPreDispatchProcessor[] processors)
        {
            _dispatcher = dispatcher;
            _processors = processors;
        }


        /// <summary>
        /// Each processor that accepts the reward gets Intercept called on it, in array order, and
        /// the reward is then dispatched anyway, so interception adds side effects rather than
        /// cancelling the grant. Several processors may intercept the same reward.
        /// </summary>
        public void Dispatch(RewardModel reward)
        {
            foreach (var processor in _processors)
            {
                if (processor.ShouldIntercept(reward))
                {
                    processor.Intercept(reward);
                }
            }

            // Runs only after every processor has had its turn, so any change a processor makes to
            // the model is seen by the switch.
            DispatchInternal(reward);
        }


        /// <summary>
        /// Path for callers without a model: no processors run, and there is no ItemId or Options
        /// to read. Types not listed in the switch, such as Achievement or Level, fall through with
        /// no effect and no exception.
        /// </summary>
        public void Dispatch(RewardType type, long amount)
        {
            switch (type)
            {
                case RewardType.Xp:
                    _dispatcher.Experience.Give(amount);
                    break;
                // Unlike the model path, daily coins here land in the regular coin handler rather
                // than the daily-coins handler; daily credits below likewise go to the regular
                // credits handler.
                case RewardType.Coins:
                case RewardType.DailyCoins:
                    _dispatcher.Coins.Give(amount);
                    break;
                case RewardType.Credits:
                case RewardType.DailyCredits:
                    _dispatcher.Credits.Give(amount);
                    break;
                // These types need an item id, city or boost data that a bare amount cannot carry,
                // so they are rejected with an exception rather than silently dropped.
                case RewardType.Powerups:
                case RewardType.Collection:
                case RewardType.Frame:
                case RewardType.Dauber:
                case RewardType.Smilie:
                case RewardType.CityCoin:
                case RewardType.FreeCollection:
                case RewardType.BoostDaubAlert:
                case RewardType.BoostEliteConsumable:
                case RewardType.BoostDoubleXp:
                case RewardType.BingoRound:
                case RewardType.BeeFastModeBoost:

                case RewardType.ThanksgivingProgressBoost:
                case RewardType.DoubleDiceBoost:
                case RewardType.WomenSoccerBoost:
                case RewardType.ChefGardenWateringMultiplierBoost:
                case RewardType.ChefGardenAutoWateringBoost:
                case RewardType.BalloonsBoost:
                    throw new System.NotSupportedException($"Reward type {type} is not supported for type-based dispatching.");
                case RewardType.StatusPoints:
                    _dispatcher.OneReward.AddStatusPoints(amount);
                    break;
                case RewardType.BeeExtraLives:
                    _dispatcher.BeeLives.GiveExtraLives((int)amount);
                    break;
            }
        }
        
        /// <summary>
        /// Core type switch for a single model; a type with no case is ignored. Each case decides
        /// which of Amount, ItemId and Options carries the payload: Achievement, Dauber and Frame
        /// use only ItemId, while Collection uses ItemId as the collection and Amount as the count.
        /// </summary>
        private void DispatchInternal(RewardModel reward)
        {
            switch (reward.Type)
            {
                case RewardType.Xp:
                    _dispatcher.Experience.Give(reward.Amount);
                    break;
                case RewardType.Achievement:
                    _dispatcher.Achievements.Give(reward.ItemId);
                    break;
                case RewardType.Level:
                    _dispatcher.Experience.SetLevel(reward.Amount);
                    break;
                case RewardType.Coins:
                    _dispatcher.Coins.Give(reward.Amount);
                    break;
                case RewardType.DailyCoins:
                    _dispatcher.DailyCoins.Give(reward.Amount);
                    break;
                case RewardType.Credits:
                    _dispatcher.Credits.Give(reward.Amount);
                    break;
                case RewardType.DailyCredits:
                    // Daily credits receive the whole model rather than just the amount, unlike
                    // daily coins above.
                    _dispatcher.DailyCredits.Give(reward);
                    break;

                case RewardType.Powerups:
                    // ItemId is reinterpreted as the power-up enum, so its numeric value must
                    // match a PowerUpType member.
                    _dispatcher.PowerUps.Give((PowerUpType)reward.ItemId, reward.Amount);
                    break;

		        case RewardType.Stars:
                    // The city comes from Options, not ItemId, so Options must be set for this
                    // type.
                    _dispatcher.StarsProgress.GiveStars(reward.Options.CityId, reward.Amount);
                    break;
                    
                // All boost types share one path: the handler receives a BoostModel built from the
                // full reward and activates it.
                case RewardType.BoostDoubleXp:
                case RewardType.BoostEliteConsumable:
                case RewardType.BoostDaubAlert:
                case RewardType.BoostLevelUnlocked:
                case RewardType.HammerMoreSuperSymbolsBoost:
                case RewardType.BeeFastModeBoost:

                case RewardType.ThanksgivingProgressBoost:
                case RewardType.DoubleDiceBoost:
                case RewardType.WomenSoccerBoost:
                case RewardType.ChefGardenWateringMultiplierBoost:
                case RewardType.ChefGardenAutoWateringBoost:
                case RewardType.CardDiscountBoost:
                case RewardType.BalloonsBoost:
                    _dispatcher.Boosts.Activate(new BoostModel(reward));
                    break;

                case RewardType.Collection:
                case RewardType.FreeCollection:
                    _dispatcher.Collections.Give(reward.ItemId, reward.Amount);
                    break;

                case RewardType.Dauber:
                    _dispatcher.Daubers.Give(reward.ItemId);
                    break;

                case RewardType.Frame:
                    _dispatcher.Frames.Give(reward.ItemId);
                    break;

                case RewardType.FreeRoundPerMode:
                case RewardType.BingoRound:
                    _dispatcher.BingoRounds.Give(reward);
                    break;
                    
                case RewardType.CityCoin:
                    _dispatcher.CitiesCompleted.Give(reward.Options.CityId);
                    break;

                case RewardType.StatusPoints:
                    _dispatcher.OneReward.AddStatusPoints(reward.Amount);
                    break;
                    
                case RewardType.SecondChanceShadowCard:
                    // Only the collection item id from Options is carried into the purchased
                    // model.
                    _dispatcher.SecondChance.Add(new SecondChancePurchasedModel
                    {
                        CollectionId = reward.Options.CollectionItemId
                    });
                    break;
                    
                case RewardType.RoomTicket:
                    _dispatcher.CityTickets.Give(reward.ItemId);
                    break;
                    
                case RewardType.Subscription:
                    // ItemId selects the subscription and Amount is repurposed as the status enum
                    // value.
                    _dispatcher.Subscriptions.SetSubscriptionStatus((SubscriptionType)reward.ItemId, (SubscriptionStatus)reward.Amount);
                    break;
                    
                case RewardType.Smilie:
                    _dispatcher.Emoticons.Give(reward.ItemId);
                    break;
                    
                case RewardType.CollectionPass:
                    _dispatcher.CollectionPass.Give(reward);
                    break;
                    
                case RewardType.UnlockCity:
                    _dispatcher.UnlockCity.UnlockCity(reward.ItemId);
                    break;
                    
                case RewardType.TournamentEntry:
                    _dispatcher.Tournaments.Give(reward.ItemId, (int)reward.Amount);
                    break;
                    
                case RewardType.AlbumSticker:
                    _dispatcher.Stickers.Give(reward.ItemId, reward.Amount);
                    break;
                    
                case RewardType.StarsProgress:
                    _dispatcher.StarsProgress.GiveProgress(reward.ItemId, (int)reward.Amount);
                    break;
                    
                case RewardType.MetaChallengePoints:
                case RewardType.DiceMetaChallengePoints:
                    // Both meta-challenge variants read id and points from Options.MetaChallenge;
                    // Amount is not used.
                    _dispatcher.MetaChallenge.GivePoints(reward.Options.MetaChallenge.Id, reward.Options.MetaChallenge.Points);
                    break;
                    
                case RewardType.MapMilestoneProgress:
                    _dispatcher.MapMilestone.AddProgress(reward.ItemId, reward.Amount);
                    break;
                    
                case RewardType.MapMilestoneUnlocked:
                    _dispatcher.MapMilestone.UnlockMilestone(reward.ItemId, reward.Options.CityId);
                    break;
                    
                case RewardType.MapMilestoneObjectiveCompleted:
                    _dispatcher.MapMilestone.CompleteObjective(reward.ItemId);
                    break;
                    
                case RewardType.MapMilestoneObjectiveChanged:
                    // Options.Type is converted to the milestone objective type before the handler
                    // sees it.
                    var objectiveType = reward.Options.Type.ToObjectiveType();
                    _dispatcher.MapMilestone.ChangeObjective(reward.ItemId, objectiveType);
                    break;
                    
                case RewardType.GemsCardsItems:
                    _dispatcher.GemsCards.Give(reward.Amount);
                    break;
                    
                case RewardType.ScratchCardsPoints:
                    _dispatcher.ScratchCards.Give(reward);
                    break;
                    
                case RewardType.BlastPoints:
                    _dispatcher.Blast.GiveExtraPicks(reward);
                    break;
                    
                case RewardType.RewardContainer:
                    // Only the nine listed inner types are dispatched, recursively through this
                    // switch and without running the processors; any other inner type, including
                    // boosts or a nested container, is not granted on this path. For example, a
                    // container holding DiceRolls and BalloonsBoost grants the rolls now, while
                    // the balloons boost is dispatched only at claim finish.
                    foreach (var containerReward in reward.Options.Rewards)
                    {
                        switch (containerReward.Type)
                        {
                            case RewardType.ScratchCardsPoints:
                            case RewardType.BlastPoints:
                            case RewardType.DiceRolls:
                            case RewardType.ColoringItem:
                            case RewardType.PickPackPoints:
                            case RewardType.HiddenObjectsSymbols:
                            case RewardType.HiddenObjectsHints:
                            case RewardType.PvpTickets:
                            case RewardType.PickCrabSymbols:
                                DispatchInternal(containerReward);
                                break;
                        }
                    }
                    break;
                    
                case RewardType.DiceRolls:
                    // The dice id comes from Options.Dice, so a DiceRolls reward, whether
                    // top-level or inside a container, needs that option set.
                    _dispatcher.Dice.GiveRolls(reward.Options.Dice.Id, reward.Amount);
                    break;
                    
                case RewardType.BeeExtraLives:
                    _dispatcher.BeeLives.GiveExtraLives((int)reward.Amount);
                    break;
                    
                case RewardType.ColoringItem:
                    _dispatcher.Coloring.GiveColoringItems(reward);
                    break;

                case RewardType.PickPackPoints:
                    _dispatcher.PickPack.GivePoints(reward);
                    break;

                case RewardType.HiddenObjectsSymbols:
                    _dispatcher.HiddenObjects.GiveSymbols(reward);
                    break;

                case RewardType.HiddenObjectsHints:
                    _dispatcher.HiddenObjects.GiveHints(reward);
                    break;

                case RewardType.CraftSymbols:
                    _dispatcher.Craft.GiveCraftSymbols(reward);
                    break;

                case RewardType.CraftMarketCurrency:
                    _dispatcher.Craft.GiveCraftMarketCurrency(reward);
                    break;
                    
                case RewardType.PvpTickets:
                    _dispatcher.Pvp.GiveTickets(reward);
                    break;
                
                case RewardType.PickCrabSymbols:
                    _dispatcher.PickCrab.GiveSymbols(reward);
                    break;
            }
        }
        
        /// <summary>
        /// Takes a claim's whole reward set and sends grouped notifications. Containers are opened
        /// one level and their inner rewards are merged after the non-container top-level rewards,
        /// then grouped by type. Groups come out in order of each type's first appearance. Types
        /// without a case here are ignored.
        /// </summary>
        public void ClaimFinished(System.Collections.Generic.IReadOnlyCollection<RewardModel> rewards)
        {
            // A deferred query: it is re-enumerated each time it is used, including every Contains
            // check below.
            var rewardContainerRewards = rewards
                .Where(r => r.Type == RewardType.RewardContainer)
                .SelectMany(rc => rc.Options.Rewards);
            
            var grouped = rewards.Where(r => r.Type != RewardType.RewardContainer)
                .Concat(rewardContainerRewards)
                .GroupBy(r => r.Type);
                
            // Example: [Coins, DoubleDiceBoost B, Container{DoubleDiceBoost A, PickPackPoints}]
            // gives groups Coins{Coins}, DoubleDiceBoost{B, A} and PickPackPoints{PickPackPoints}.
            // Only the middle group has a case, and only A, which came from the container, is
            // dispatched.
            foreach (var group in grouped)
            {
                switch (group.Key)
                {
                    // Each chef case hands the whole group to a single batch call, so the handler
                    // sees every item of that type from the claim at once.
                    case RewardType.ChefIngredient:
                        _dispatcher.Chef.DispatchIngredientsClaimed(group.ToArray());
                        break;
                    case RewardType.PantryPass:
                        _dispatcher.Chef.DispatchPantryPassClaimed(group.ToArray());
                        break;
                    case RewardType.ExtraDishLimitedReward:
                        _dispatcher.Chef.DispatchExtraDishRewardLimitedReceived(group.ToArray());
                        break;
                    case RewardType.DoubleDiceBoost:
                        // A top-level boost was already activated by its own claim. A boost from
                        // inside a container, which Dispatch does not unpack, goes back through the
                        // full Dispatch, processors included, so it is applied at claim finish.
                        // Hooks see each boost one at a time, not the group.
                        group.Where(rewardContainerRewards.Contains).ForEach(Dispatch);
                        break;
                    case RewardType.BalloonsBoost:
                        // Same filtering as the dice boost case: only boosts found inside a
                        // container go through the full Dispatch.
                        group.Where(rewardContainerRewards.Contains).ForEach(Dispatch);
                        break;
                    case RewardType.Powerups:
                        // Top-level and container power-up rewards are passed together as one
                        // array, although Dispatch never gives container power-ups because it only
                        // unpacks the listed mini-game types.
                        _dispatcher.PowerUps.DispatchClaimFinished(group.ToArray());
                        break;
                }
            }
        }
    }
}
