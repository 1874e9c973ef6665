/*
 * Story trail animations driven from the mini game and round views. Each method awaits the views'
 * own actions in order and checks the token between steps. A cancelled step ends the method,
 * leaving any later state changes undone. Quest items and milestones have their IsCollected flag
 * set alongside the matching world change. The views factory supplies the views that exist only
 * for an animation (grand win character, grand win popup, bingo fly item), and these are disposed
 * when that animation ends.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar.Views;
using BB.Features.Rewards.Command;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.Common
{
    /// <summary>
    /// Plays the story trail animations over the views' own states and actions: the character's
    /// walk at the config's speed, the quest bar's collect and complete states, milestone
    /// collection on the world, the grand win, and a bingo's item flying from the card to the bar.
    /// </summary>
    internal class StoryTrailAnimator : IStoryTrailAnimator
    {
        /// <summary>
        /// Supplies the character speed from Config and the grand rewards from MiniGameModel.
        /// </summary>
        private readonly IStoryTrailInfoProvider _infoProvider;
        private readonly IStoryTrailViewsFactory _viewsFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IItemFlyAnimator _itemFlyAnimator;

        public StoryTrailAnimator(IStoryTrailInfoProvider infoProvider, IStoryTrailViewsFactory viewsFactory,
            ISetupRewardsComponentCommand setupRewardsComponentCommand, IItemFlyAnimator itemFlyAnimator)
        {
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _itemFlyAnimator = itemFlyAnimator;
        }

        public async Task MoveCharacterAsync(IStoryTrailMiniGameView miniGameView, int progress, bool shouldStopAnimated, CancellationToken token)
        {
            var character = miniGameView.World.Character;
            // The start state comes before the progress action; the stop or idle state comes only
            // after it completes uncancelled.
            character.SetStartMovementState();
            await character.GetAnimatedProgressAction(progress, _infoProvider.Config.CharacterSpeed)
                .StartActionAsync(character.Content.GetFramePulse(), token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            if (shouldStopAnimated)
            {
                await character.SetStopMovementStateAsync();
            }
            else
            {
                character.SetIdleState();
            }
        }

        public async Task CollectQuestItemAsync(IStoryTrailMiniGameView miniGameView, StoryTrailQuestItemModel questItem, StoryTrailQuestModel quest, CancellationToken token)
        {
            // The item is marked collected and removed from the world before the bar's collect
            // animation plays.
            RemoveQuestItem(miniGameView.World, questItem);
            await miniGameView.QuestBar.CollectItemAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            // The bar's count changes only after the collect animation, and then the change is
            // indicated.
            miniGameView.QuestBar.SetCollectedItemsCount(quest.CollectedItemsCount, quest.RequiredItemsCount);
            await miniGameView.QuestBar.IndicateCollectedItemsCountChangingAsync(token);
        }

        public async Task CompleteQuestAsync(IStoryTrailMiniGameView miniGameView, StoryTrailQuestItemModel questItem, StoryTrailQuestModel quest, CancellationToken token)
        {
            // Completing a quest first collects its last item in full; the quest characters are
            // removed and the bar completes only if that was not cancelled.
            await CollectQuestItemAsync(miniGameView, questItem, quest, token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            miniGameView.World.RemoveQuestCharacters();
            await miniGameView.QuestBar.CompleteQuestAsync(token);
        }

        public async Task ShowProgressAsync(IStoryTrailMiniGameView miniGameView, int tutorialBubbleDurationMs, bool shouldTutorialPopupBeShown,
            bool isShowProgressBar, CancellationToken token)
        {
            if (shouldTutorialPopupBeShown)
            {
                // If the token is cancelled during the tutorial, the progress counter is not shown
                // either.
                await miniGameView.Tutorial.ShowTutorialAsync(tutorialBubbleDurationMs, token);
                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // The counter is shown in every uncancelled path, while the progress bar depends on
            // isShowProgressBar.
            await miniGameView.ProgressCounter.ShowAsync();
            if (isShowProgressBar)
            {
                miniGameView.ShowProgressBar();
            }
        }

        public Task CollectRoadMilestoneAsync(IStoryTrailMiniGameView miniGameView, StoryTrailMilestoneModel milestone, int roadId, CancellationToken token)
        {
            // A road milestone is found by road id and the milestone's position; the token is not
            // used.
            return CollectMilestoneAsync(miniGameView.World.GetRoadMilestone(roadId, milestone.Position), milestone);
        }

        public Task CollectCrossroadMilestoneAsync(IStoryTrailMiniGameView miniGameView, StoryTrailMilestoneModel milestone, int crossroadId, CancellationToken token)
        {
            return CollectMilestoneAsync(miniGameView.World.GetCrossroadMilestone(crossroadId), milestone);
        }

        public async Task ShowNextQuestAsync(IStoryTrailMiniGameView miniGameView, StoryTrailQuestModel quest, CancellationToken token)
        {
            // The count is set first, then the quest's rewards are set up on the bar's rewards
            // component, then the bar shows its next-quest state.
            miniGameView.QuestBar.SetCollectedItemsCount(quest.CollectedItemsCount, quest.RequiredItemsCount);
            await _setupRewardsComponentCommand.ExecuteAsync(miniGameView.QuestBar.RewardsComponent, quest.Rewards, token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            await miniGameView.QuestBar.ShowNextQuestInitStateAsync(token);
        }

        public async Task ShowGrandWinAnimationsAsync(IStoryTrailMiniGameView miniGameView, CancellationToken token)
        {
            // The grand win character replaces the world's character before the popup is created;
            // cancelling either creation ends the method.
            var characterResult = await _viewsFactory.CreateGrandWinCharacterViewAsync(token);
            if (characterResult.IsCancelled)
            {
                return;
            }

            miniGameView.World.SubstituteCharacter(characterResult.Result);
            var grandWinResult = await _viewsFactory.CreateGrandWinViewAsync(_infoProvider.MiniGameModel.GrandRewards, token);
            if (grandWinResult.IsCancelled)
            {
                return;
            }

            using (var grandWinView = grandWinResult.Result)
            {
                // Subscribed before Show, so a ReadyToHide raised during Show is still caught; the
                // popup is removed and then disposed by the using block.
                var readyToHideTask = TaskUtils.FromEventSafe(a => grandWinView.ReadyToHide += a, a => grandWinView.ReadyToHide -= a, token);
                miniGameView.AddPopup(grandWinView);
                grandWinView.Show();
                await readyToHideTask;
                miniGameView.RemovePopup(grandWinView);
            }
        }

        public async Task ShowBingoAnimationAsync(ICardView cardView, IStoryTrailBingoAnimationView bingoAnimationView, IStoryTrailRoundFeatureBarView barView,
            int currentMode, int bingoCount, int flyDurationMs, ContainerNode animationNode, CancellationToken token)
        {
            // The bingo animation view is disposed on every exit from this block, including the
            // early return on cancellation.
            using (bingoAnimationView)
            {
                cardView.BingoPlaceholder.AddChild(bingoAnimationView);
                // Subscribed before the play starts so an intro that ends at once is not missed.
                var introCompletedTask = TaskUtils.FromEventSafe(a => bingoAnimationView.IntroCompleted += a,
                    a => bingoAnimationView.IntroCompleted -= a, token);
                // The play task is kept and awaited at the end, so the fly runs while the rest of
                // the play continues.
                var playTask = bingoAnimationView.PlayAsync(token);
                await introCompletedTask;
                if (token.IsCancellationRequested)
                {
                    return;
                }

                var flyItemResult = await _viewsFactory.CreateBingoAnimationFlyItemViewAsync(currentMode, token);
                // If the fly item view could not be created, the fly is skipped but the bar's
                // count still changes.
                if (flyItemResult.IsCompleted)
                {
                    using (var flyItemView = flyItemResult.Result)
                    {
                        // The item flies from the bingo animation's start point to the bar's
                        // target, both in world space, inside animationNode.
                        await _itemFlyAnimator.PlayFlyAnimationAsync(animationNode, flyItemView,
                            new ItemFlyAnimationParameters(bingoAnimationView.GetFlyStartWorldPosition(), barView.GetFlyTargetWorldPosition(), flyDurationMs),
                            token);
                    }
                }

                if (!token.IsCancellationRequested)
                {
                    // The bar counts the bingo once its item has arrived.
                    barView.ChangeCount(bingoCount);
                }
                // The view leaves the placeholder only after its whole play has finished.
                await playTask;
                cardView.BingoPlaceholder.RemoveChild(bingoAnimationView);
            }
        }

        private static async Task CollectMilestoneAsync(IStoryTrailMilestoneView milestoneView, StoryTrailMilestoneModel milestone)
        {
            await milestoneView.SetCollectStateAsync();
            // A milestone counts as collected only after its collect state has finished, unlike
            // quest items, which are marked first.
            milestone.IsCollected = true;
        }

        private static void RemoveQuestItem(IStoryTrailWorldView world, StoryTrailQuestItemModel questItem)
        {
            // Marked collected before removal; Road items are removed by road id and position, and
            // any other location by crossroad id.
            questItem.IsCollected = true;
            if (questItem.Location == StoryTrailQuestItemLocation.Road)
            {
                world.RemoveRoadQuestItem(questItem.RoadId, questItem.Position);
            }
            else
            {
                world.RemoveCrossroadQuestItem(questItem.CrossroadId);
            }
        }
    }
}
