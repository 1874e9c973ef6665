/*
 * Runs the end-of-round summary screen of the first-time round by moving named state holders and
 * text nodes through their states. The constructor looks up every node it needs by id once.
 * Configure reads the round model, subscribes to events, sets up the card, coin, bingo, collection
 * and chest animations, and then starts the summary states. The remaining public methods set or
 * animate counters and level progress afterwards. They share the coin animation duration stored by
 * Configure, and the last progress value stored by UpdateProgress, so Configure should run before
 * any animated update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.FtueRound.Models;
using BB.Features.Models.Rewards;
using BB.Features.User.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.FtueRound.Views
{
    internal class FtueRoundSummaryView : UiControl, IFtueRoundSummaryView
    {

        /// <summary>
        /// The "summary" container whose string-parameter events are re-posted through EventPosted.
        /// The same id is also resolved as _summaryStates.
        /// </summary>
        private readonly ContainerNode _dispatcherNode;
        
        // States.
        private readonly IControlComponentHolder _flyingCoinsFromCardStates;
        /// <summary>
        /// Holds one entry for each of SupportedRewardTypes and is filled in the constructor, so
        /// Configure's lookups for those types always find a holder.
        /// </summary>
        private readonly Dictionary<RewardType, IControlComponentHolder> _flyingRewardsFromChestStatesByType;
        private readonly IControlComponentHolder _flyingChestStates;
        private readonly IControlComponentHolder _stepsStates;
        private readonly IControlComponentHolder _flyingCardsStates;
        
        // Text.
        private readonly AbstractTextRendererNode _flyingRewardAmountText;
        private readonly IControlComponentHolder _chestsCountStates;
        private readonly AbstractTextRendererNode _chestsCountText;
        /// <summary>
        /// Uses the same keys as the chest dictionary. UpdateRewardAmount indexes it directly, so a
        /// type outside SupportedRewardTypes would throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<RewardType, AbstractTextRendererNode> _rewardAmountTextsByType;
        
        // Level progress.
        private readonly AbstractTextRendererNode _userLevelText;
        private readonly AbstractTextRendererNode _levelProgressText;
        private readonly ProgressBarNode _levelProgress;

        private readonly IControlComponentHolder _chestTicketStates;
        
        // Double payout.
        private readonly IControlComponentHolder _flyingDoublePayoutStates;
        
        // Collection items.
        private readonly IControlComponentHolder _flyingCollectionItemStates;
        private readonly IControlComponentHolder _collectionItemsFromCardStates;
        private readonly IControlComponentHolder _collectionItemsProgressStates;
        private readonly IControlComponentHolder _collectionItemsLockStates;
        private readonly IControlComponentHolder _collectionItemsLockAnimStates;
        
        private readonly IControlComponentHolder _tutorialProgressStates;
        private readonly IControlComponentHolder _bingoPlacesStates;
        
        private readonly AbstractTextRendererNode _completeCityCreditsText;
        
        private readonly IControlComponentHolder _creditsTooltipStates;
        private readonly IControlComponentHolder _coinsTooltipStates;
        
        private readonly IControlComponentHolder _summaryStates;

        private readonly AbstractTextRendererNode _totalWonCollectionItemsCount;
        private readonly IControlComponentHolder _totalWonCollectionItemsStates;
        private readonly IControlComponentHolder _totalWonCollectionItemsAnimStates;
        
        
        
        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check when nothing has
        /// subscribed.
        /// </summary>
        public event Action<FtueEvent> EventPosted = a => { };

        /// <summary>
        /// Shared duration for the XP, progress and reward counter animations. It stays 0 until
        /// Configure copies it from the round summary.
        /// </summary>
        private int _changeCoinsAnimationDurationMs;
        /// <summary>
        /// The value last written to the progress bar. UpdateProgressAsync animates from here, and
        /// it starts at 0.
        /// </summary>
        private float _currentProgress;

        public FtueRoundSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _dispatcherNode = rootNode.FindByIdAndVerify<ContainerNode>("summary");

            _stepsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("steps");

            _flyingCardsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("flying_cards");

            _flyingCoinsFromCardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("flying_coins");

            _flyingDoublePayoutStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("flying_double_payout");

            _flyingChestStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("flying_chest");

            _flyingRewardsFromChestStatesByType = new Dictionary<RewardType, IControlComponentHolder>();

            _rewardAmountTextsByType = new Dictionary<RewardType, AbstractTextRendererNode>();

            // Each node id embeds the enum's integer value. For example, a type whose value is 1
            // resolves "flying_rewards_from_chest_type_1" and "reward_type_1_amount_text".
            foreach (RewardType rewardType in SupportedRewardTypes)
            {
                string rewardFromChestTag = string.Format("flying_rewards_from_chest_type_{0}", (int) rewardType);

                IControlComponentHolder rewardFromChestStates = rootNode.FindByIdAndVerify<IControlComponentHolder>(rewardFromChestTag);
                _flyingRewardsFromChestStatesByType.Add(rewardType, rewardFromChestStates);

                string rewardAmountTextTag = string.Format("reward_type_{0}_amount_text", (int) rewardType);
                AbstractTextRendererNode rewardAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(rewardAmountTextTag);
                _rewardAmountTextsByType.Add(rewardType, rewardAmountText);
            }
            
            _chestsCountStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("chest_count");

            _chestsCountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("chest_count_txt");

            _flyingRewardAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("reward_amount");

            _userLevelText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_level_text");

            _levelProgressText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("progress_text");

            _levelProgress = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_level");

            _chestTicketStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("chest_ticket_states");

            _flyingCollectionItemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("flyingCollectionItems");

            _collectionItemsFromCardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("flying_specificCard");
        
            _collectionItemsProgressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("star_progress");
        
            _collectionItemsLockStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("lock");
        
            _collectionItemsLockAnimStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("lockanim");

            _tutorialProgressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tutorial_progress");

            _bingoPlacesStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo_places_states");

            _completeCityCreditsText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_complete_city_credits");
            
            _creditsTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("credits_tooltip");
            
            _coinsTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("coins_tooltip");
            
            _summaryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");

            _totalWonCollectionItemsCount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("item_won_count");
            _totalWonCollectionItemsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_won");
            _totalWonCollectionItemsAnimStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("flying_ItemsWon");

            // Pairs the progress endpoints 0 and 1 with two scale values for the "scale_pbar"
            // node. The disposable returned when the behaviour is attached is handed to the root
            // node's ownership.
            var behavior = new ProgressBarValueFromScaleBehavior(new[] { .0f, 1.0f },
                new[] { 4f / 3f, 1.7786666f }, "scale_pbar");
            var behaviorDisposable = rootNode.AddDisplayModeChangedBehavior(behavior);
            _rootNode.AddOwnership(behaviorDisposable);
        }

        /// <summary>
        /// Builds a new array on every access. Its order sets the order of the constructor lookups
        /// and of the chest animations in Configure.
        /// </summary>
        private static RewardType[] SupportedRewardTypes
        {
            get
            {
                return new[] {RewardType.Coins, RewardType.Credits, RewardType.Powerups, RewardType.Collection};
            }
        }
        
        public void Configure(FtueRoundModel roundModel)
        {
            // The handler is added on each call to Configure, so events from the summary node
            // reach EventPosted only after Configure has run.
            ListenEvents();

            // This must be stored before any animated update, since every animator reads this
            // duration.
            _changeCoinsAnimationDurationMs = roundModel.RoundSummary.ChangeCoinsAnimationDurationMs;

            // The state names carry counts and ids. For example, three cards select "anim3", and
            // round id 2 selects "anim-2".
            _flyingCardsStates.ToState(string.Format("anim{0}", roundModel.Cards.Count));
            _tutorialProgressStates.ToState(string.Format("anim-{0}", roundModel.Id));

            // The coins-from-card animation runs only when some daub or bingo coins were won.
            // Otherwise the holder keeps its current state.
            if (roundModel.DaubedAndBingoCoins > 0)
            {
                _flyingCoinsFromCardStates.ToState("anim");
            }
            
            IList<FtueBingoReward> bingoRewards = roundModel.Players.User.WonBingoRewards;
            SetupBingoPlaces(bingoRewards);

            if (roundModel.DoubleWinnings)
            {
                _flyingDoublePayoutStates.ToState("anim");
            }
            
            // Card items come from the won cards and chest items from collection-type chests. The
            // two lists are shown together and their counts are summed.
            List<int> cardCollectionItemIds = roundModel.GetWonCardCollectionItems().Select(i => i.Id).ToList();
            List<int> chestCollectionItemIds = roundModel.ChestProgress.GetChests(RewardType.Collection).Select(i => i.ItemId).ToList();
            SetupNewCollectionItems(cardCollectionItemIds, chestCollectionItemIds);
            
            // Only items in the Collected state light up in the collection panel and set its
            // progress.
            IEnumerable<int> collectedCollectionItemIds = roundModel.RoundSummary.GetCollectionItems(i => i.State == FtueCollectionItemState.Collected).Select(i => i.Id);
            SetupCollectedCollectionItems(collectedCollectionItemIds);

            FtueChestProgress chestsProgress = roundModel.ChestProgress;
            int chestsCount = chestsProgress.CollectedChestsCount;
            // With no collected chests, the chest animations are skipped and the chest counter is
            // not touched here.
            if (chestsCount > 0)
            {
                _flyingChestStates.ToState("anim");
                UpdateChestsCount(chestsCount);

                foreach (RewardType rewardType in SupportedRewardTypes)
                {
                    int rewardTypeChestCount = chestsProgress.GetChestsCount(rewardType);

                    if (rewardTypeChestCount > 0)
                    {
                        IControlComponentHolder rewardFromChestStates = _flyingRewardsFromChestStatesByType[rewardType];
                        // The state name carries the count for that type. For example, two coin
                        // chests put the coins holder into "anim2", while types with zero chests
                        // keep their state.
                        rewardFromChestStates.ToState(string.Format("anim{0}", rewardTypeChestCount));
                    }
                }
            }

            // The summary states are started last, after every other state has been set, in fast
            // or default mode according to the round summary.
            RunSummary(roundModel.RoundSummary.IsFastForwardTurnedOn);
        }

        public void Start()
        {
             _stepsStates.ToState("start");
        }

        public void UpdateCollectionItemsProgress(int collectionItemsCount)
        {
            _collectionItemsProgressStates.ToState(string.Format("progress_{0}_anim", collectionItemsCount));
        }
        
        public void UnlockCollectionItems()
        {
            _collectionItemsLockAnimStates.ToState("unlockanim");
        }

        /// <summary>
        /// Each tuple resolves its text node under Content on every call. For example, a tuple for
        /// a type with value 1 writes its comma-formatted amount to "tf_final_reward_type_1".
        /// </summary>
        public void SetupCompletionChestRewards((RewardType, long)[] completionChestRewards)
        {
            foreach ((RewardType type, long amount) in completionChestRewards)
            {
                string textTag = string.Format("tf_final_reward_type_{0}", (int) type);
                AbstractTextRendererNode textNode = Content.FindByIdAndVerify<AbstractTextRendererNode>(textTag);
                textNode.SetText(amount.ToCommaSeparatedString());
            }
        }

        /// <summary>
        /// The settings supply the default unit descriptions from seconds up to days. The formatter
        /// turns the seconds into a string built from a major and a minor unit.
        /// </summary>
        public void SetupDaubAlertTime(long seconds)
        {
            var settings = new TimeFormatter.Settings(
                TimeFormatter.TimeUnitDescription.SecondsDefault,
                TimeFormatter.TimeUnitDescription.MinutesDefault,
                TimeFormatter.TimeUnitDescription.HoursDefault,
                TimeFormatter.TimeUnitDescription.DaysDefault);
            
            AbstractTextRendererNode textNode = Content.FindByIdAndVerify<AbstractTextRendererNode>("tf_final_reward_time");
            
            textNode.SetText(TimeFormatter.ToMajorAndMinorDescriptionString(seconds, settings));
        }

        public void SetupCompleteCityCredits(long amount)
        {
            _completeCityCreditsText.SetText(amount.ToCommaSeparatedString());
        }
        
        public void UpdateCollectionItemType(int typeId)
        {
            _flyingCollectionItemStates.ToState(string.Format("item_{0}", typeId));
        }

        /// <summary>
        /// A count of zero or below hides the counter, but the text is still written.
        /// </summary>
        public void UpdateChestsCount(int count)
        {
            _chestsCountStates.ToState(count <= 0 ? "hide" : "show");
            _chestsCountText.SetText(count.ToCommaSeparatedString());
        }

        /// <summary>
        /// Sets the number immediately with no animation, unlike UpdateRewardAmount.
        /// </summary>
        public void SetFlyingRewardAmount(int amount)
        {
            _flyingRewardAmountText.TextRenderer.Number = amount;
        }

        /// <summary>
        /// Starts an async void animation and returns before it ends. The count runs from whatever
        /// number the node shows now, so the amount is added on top.
        /// </summary>
        public void UpdateRewardAmount(RewardType rewardType, int amountToAdd)
        {
            AbstractTextRendererNode textNode = _rewardAmountTextsByType[rewardType];
            AnimateChangeText(textNode, amountToAdd);
        }

        public void SetupLevelProgress(UserInventoryModel inventoryModel)
        {
            UpdateLevel(inventoryModel.LevelInfo.Level);
            UpdateXp(inventoryModel.LevelExperience, inventoryModel.LevelInfo.RequiredExperience);
            UpdateProgress(inventoryModel.LevelProgress);
        }

        /// <summary>
        /// The level text changes at once, and the returned task follows the ticket's "blink"
        /// transition.
        /// </summary>
        public Task SetLevelAsync(long level)
        {
            UpdateLevel(level);
            return _chestTicketStates.ToStateAsync("blink");
        }

        /// <summary>
        /// Equal values skip the animator and write the text once. Otherwise each frame casts the
        /// interpolated value to long, so going from 100 to 200 shows whole numbers along the way.
        /// The animator is disposed after the await completes.
        /// </summary>
        public async Task UpdateXpAsync(long startXp, long targetXp, long maxXp)
        {
            if (targetXp == startXp)
            {
                UpdateXp(targetXp, maxXp);
            }
            else
            {
                var textAnimator = new Animator(NodeUtils.GetFramePulse(Content));

                textAnimator.LinearInterpolation(_changeCoinsAnimationDurationMs, startXp, targetXp,
                    (xp) => UpdateXp((long) xp, maxXp));

                await textAnimator.AnimateAsync();

                textAnimator.Dispose();
            }
        }
        
        /// <summary>
        /// Only forward movement is animated. An equal or lower target jumps straight there, and
        /// progressUpdateAction is subscribed only in the animated branch. The UpdateProgress
        /// callback keeps _currentProgress in step with each frame.
        /// </summary>
        public async Task UpdateProgressAsync(float targetProgress, Action progressUpdateAction)
        {
            if (targetProgress > _currentProgress)
            {
                var updateProgressAction = new FtueUpdateProgressAction();
                // The interpolation runs from the stored progress to the target over the shared
                // duration, passing each value to UpdateProgress.
                updateProgressAction.LinearInterpolation(_changeCoinsAnimationDurationMs, _currentProgress, targetProgress, UpdateProgress);
                updateProgressAction.Updated += progressUpdateAction;
                await updateProgressAction.StartActionAsync(NodeUtils.GetFramePulse(Content));
            }
            else
            {
                UpdateProgress(targetProgress);
            }
        }

        public void ShowCreditTooltip()
        {
            _creditsTooltipStates.ToState("visible");
        }
        
        public void ShowCoinsTooltip()
        {
            _coinsTooltipStates.ToState("visible");
        }

        /// <summary>
        /// "paused" holds the summary states. RunSummary switches back to "fast" or "default".
        /// </summary>
        public void PauseSummary()
        {
            _summaryStates.ToState("paused");
        }

        public void RunSummary(bool isFastForwardTurnedOn)
        {
            _summaryStates.ToState(isFastForwardTurnedOn ? "fast" : "default");
        }

        /// <summary>
        /// The place count picks the layout state, and the zero-based index picks the node. For
        /// example, rewards for places 1 and 3 set "mcPlace1" to "place_1" and "mcPlace2" to
        /// "place_3".
        /// </summary>
        private void SetupBingoPlaces(ICollection<FtueBingoReward> bingoPlaceRewards)
        {
            _bingoPlacesStates.ToState(string.Format("places_{0}", bingoPlaceRewards.Count));

            bingoPlaceRewards.ForEach((r, i) =>
            {
                ContainerNode node = Content.FindByIdAndVerify<ContainerNode>("mcPlace" + (i + 1));
                IControlComponentHolder placeNumsHolder = node.FindByIdAndVerify<IControlComponentHolder>("place_nums");
                placeNumsHolder.ToState(string.Format("place_{0}", r.Place));
            });
        }

        private void ListenEvents()
        {
            // Wraps each string parameter from the summary node in an FtueEvent for subscribers.
            _dispatcherNode.AddEventHandler<ParamEvent<string>>(e => EventPosted(new FtueEvent(e.Param)));
        }
        
        /// <summary>
        /// Being async void, callers cannot await the animation or observe its end. The start value
        /// is the number currently on the node, so 250 plus 50 counts from 250 to 300, truncating
        /// each frame's value to int.
        /// </summary>
        private async void AnimateChangeText(AbstractTextRendererNode textNode, int amountToAdd)
        {
            // Reads the number shown now as the animation's start, so each call builds on the
            // value left by earlier updates.
            int from = Convert.ToInt32(textNode.TextRenderer.Number);
            int to = from + amountToAdd;

            var animator = new Animator(NodeUtils.GetFramePulse(Content));

            animator.LinearInterpolation(_changeCoinsAnimationDurationMs, from, to,
                (p) => textNode.TextRenderer.Number = (int) p);

            await animator.AnimateAsync();

            // The animator is disposed only after the awaited animation completes.
            animator.Dispose();
        }

        private void UpdateLevel(long level)
        {
            _userLevelText.SetText(level.ToString());
        }

        private void UpdateXp(long userXp, long maxXp)
        {
            // Formats the text as current over required, for example "40/100".
            _levelProgressText.SetText(string.Format("{0}/{1}", userXp, maxXp));
        }

        private void UpdateProgress(float progress)
        {
            // Storing the value here keeps later UpdateProgressAsync calls starting from what the
            // bar actually shows.
            _currentProgress = progress;
            // The bar gets the value between the fixed arguments 0 and 1, matching the 0 to 1
            // range used by the scale behaviour.
            _levelProgress.Numeric.SetValues(0, progress, 1);
        }

        /// <summary>
        /// Each card and chest item shows its "set_&lt;id&gt;" holder, and only card items drive
        /// the count-named card animation. The total counter sums both lists, so 2 card items and 1
        /// chest item show "3" with the plural "items" state. An id present in both lists is
        /// counted twice.
        /// </summary>
        private void SetupNewCollectionItems(IReadOnlyCollection<int> cardCollectionItemIds,
            IReadOnlyCollection<int> chestCollectionItemIds)
        {
            int cardItemsCount = cardCollectionItemIds.Count;

            if (cardItemsCount > 0)
            {
                _collectionItemsFromCardStates.ToState("anim" + cardItemsCount);
                
                cardCollectionItemIds.ForEach(x =>
                {
                    string collectionItemTag = string.Format("set_{0}", x);
                    IControlComponentHolder collectionItem = Content.FindByIdAndVerify<IControlComponentHolder>(collectionItemTag);
                    collectionItem.ToState("show");
                });
            }

            int chestItemsCount = chestCollectionItemIds.Count;

            if (chestItemsCount > 0)
            {
                chestCollectionItemIds.ForEach(x =>
                {
                    string collectionItemTag = string.Format("set_{0}", x);
                    IControlComponentHolder collectionItem = Content.FindByIdAndVerify<IControlComponentHolder>(collectionItemTag);
                    collectionItem.ToState("show");
                });
            }

            int totalItemsCount = cardItemsCount + chestItemsCount;

            if (totalItemsCount > 0)
            {
                _totalWonCollectionItemsCount.SetText(string.Format("{0}", totalItemsCount));
                // Exactly one item selects the singular "item" state, and any larger total selects
                // "items".
                _totalWonCollectionItemsStates.ToState(totalItemsCount > 1 ? "items" : "item");
                _totalWonCollectionItemsAnimStates.ToState("anim");
            }
        }
        
        /// <summary>
        /// Activates each collected item's "item" holder and counts them while iterating, since the
        /// input is a lazy sequence with no count. For example, 4 ids hide the lock and select
        /// "progress_4". An empty sequence changes nothing.
        /// </summary>
        private void SetupCollectedCollectionItems(IEnumerable<int> ids)
        {
            int itemsCount = 0;
            
            foreach (int id in ids)
            {
                string itemTag = string.Format("collection_item_{0}", id);
                // Unlike most lookups in this view, this uses FindById rather than
                // FindByIdAndVerify.
                IControlComponentHolder item =  Content.FindById<ContainerNode>(itemTag).FindById<IControlComponentHolder>("item");
                item.ToState("active");
                itemsCount++;
            }

            if (itemsCount > 0)
            {
                _collectionItemsLockStates.ToState("invisible");
                _collectionItemsProgressStates.ToState(string.Format("progress_{0}", itemsCount));
            }
        }
    }
}
