/*
 * Declares an internal animator with nine awaitable operations, all taking a cancellation token.
 * Eight of them act on an IStoryTrailMiniGameView, together with the quest or milestone models and
 * ids they need. The bingo method instead works on a card view, an animation view, a feature bar
 * view and a target ContainerNode. Each returns a plain Task, so callers sequence the steps by
 * awaiting them.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar.Views;

namespace BB.Bingo.RoomModules.StoryTrail.Common
{
    internal interface IStoryTrailAnimator
    {
        /// <summary>
        /// Takes an int progress and a bool shouldStopAnimated, so the caller chooses the stop
        /// behaviour on each call.
        /// </summary>
        Task MoveCharacterAsync(IStoryTrailMiniGameView miniGameView,  
                                int progress, 
                                bool shouldStopAnimated, 
                                CancellationToken token);
        
        Task CollectQuestItemAsync(IStoryTrailMiniGameView miniGameView,  
                                   StoryTrailQuestItemModel questItem, 
                                   StoryTrailQuestModel quest,
                                   CancellationToken token);
        
        /// <summary>
        /// Has the same parameter list as CollectQuestItemAsync, so a caller holding one item and
        /// its quest can pass them to both.
        /// </summary>
        Task CompleteQuestAsync(IStoryTrailMiniGameView miniGameView, 
                                StoryTrailQuestItemModel questItem, 
                                StoryTrailQuestModel quest,
                                CancellationToken token);
        
        /// <summary>
        /// The tutorial bubble duration is an int in milliseconds. The two bools are independent
        /// switches, one for the tutorial popup and one for the progress bar.
        /// </summary>
        Task ShowProgressAsync(IStoryTrailMiniGameView miniGameView,  
                               int tutorialBubbleDurationMs, 
                               bool shouldTutorialPopupBeShown,
                               bool isShowProgressBar,
                               CancellationToken token);
        
        /// <summary>
        /// The road and crossroad milestone methods take the same milestone model and differ only
        /// in whether the int id names a road or a crossroad.
        /// </summary>
        Task CollectRoadMilestoneAsync(IStoryTrailMiniGameView miniGameView, 
                                       StoryTrailMilestoneModel milestone,
                                       int roadId,
                                       CancellationToken token);
        
        Task CollectCrossroadMilestoneAsync(IStoryTrailMiniGameView miniGameView, 
                                            StoryTrailMilestoneModel milestone,
                                            int crossroadId,
                                            CancellationToken token);
        
        Task ShowNextQuestAsync(IStoryTrailMiniGameView miniGameView, 
                                StoryTrailQuestModel quest,
                                CancellationToken token);
        
        Task ShowGrandWinAnimationsAsync(IStoryTrailMiniGameView miniGameView, 
                                         CancellationToken token);
        
        /// <summary>
        /// This is the only method without the mini-game view. currentMode, bingoCount and
        /// flyDurationMs (in milliseconds) are plain ints, and animationNode is a container the
        /// caller supplies.
        /// </summary>
        Task ShowBingoAnimationAsync(ICardView cardView,
                                     IStoryTrailBingoAnimationView bingoAnimationView,
                                     IStoryTrailRoundFeatureBarView barView,
                                     int currentMode,
                                     int bingoCount,
                                     int flyDurationMs,
                                     Monosyne.Scene.V3.ContainerNode animationNode,
                                     CancellationToken token);
        
    }
}
