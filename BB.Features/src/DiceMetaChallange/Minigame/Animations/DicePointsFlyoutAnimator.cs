/*
 * Builds the flyout animation for a dice-points reward. A points view is made through the views
 * factory and moved from the reward's position node toward the dice placeholder, with a sound.
 * That move is then chained with the progress bar increase for the same reward. FlyoutAsync awaits
 * the move animator for the move action and returns a sequence of both steps as one action for the
 * caller to run.
 */
using BB.Assets;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Actions;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    /// <summary>
    /// All collaborators are injected once and kept read-only, and the class holds no other state
    /// between calls.
    /// </summary>
    internal class DicePointsFlyoutAnimator : IRewardFlyoutAnimator
    {
        /// <summary>
        /// Sound id passed to the sound player each time the move action starts.
        /// </summary>
        private const string TileDisappearSoundId = "sound_bell_disappear";

        private readonly IDiceMetaMiniGameView _metaMiniGameView;
        private readonly IRewardMoveToNodeAnimator _rewardMoveToNodeAnimator;
        private readonly IProgressBarAnimator _progressBarAnimator;

        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;

        /// <summary>
        /// Used only inside the move action's callback, so the sound plays when that action runs,
        /// not when FlyoutAsync is awaited.
        /// </summary>
        private readonly IDiceMetaSoundPlayer _soundPlayer;

        public DicePointsFlyoutAnimator(IDiceMetaMiniGameView metaMiniGameView,
                                        IRewardMoveToNodeAnimator rewardMoveToNodeAnimator,
                                        IProgressBarAnimator progressBarAnimator,
                                        IDiceMetaViewsFactory diceMetaViewsFactory,
                                        IDiceMetaSoundPlayer soundPlayer)
        {
            _metaMiniGameView = metaMiniGameView;
            _rewardMoveToNodeAnimator = rewardMoveToNodeAnimator;
            _progressBarAnimator = progressBarAnimator;
            _diceMetaViewsFactory = diceMetaViewsFactory;
            _soundPlayer = soundPlayer;
        }

        /// <summary>
        /// The same stopToken goes to both the view creation and the move animator, so cancelling
        /// it covers loading the points view as well as building the move. The lambda gets the
        /// created view container and the start and end positions, and moves the view's content
        /// under ThrowableDicesRoot.
        /// </summary>
        public async Task<AbstractAction> FlyoutAsync(RewardModel reward,
                                                      AbstractNode rewardPositionNode,
                                                      int iterationsCount,
                                                      CancellationToken stopToken)
        {
            // The points view flies from the tile to the dice placeholder, and the progress bar
            // fills only after it has arrived and vanished.
            var rewardMoveAndDisappearAction = await _rewardMoveToNodeAnimator
               .AnimateAsync( () => _diceMetaViewsFactory.CreateDicePointsRewardViewAsync( stopToken ),
                              rewardPositionNode,
                              _metaMiniGameView.DiceContainerPlaceholder,   // Central point of the Game - where dice are
                              1,
                              (vc, start, end) => new Parallel(new FuncAction( () =>
                                                               {
                                                                   // The sound fires once at the start of the flight,
                                                                   // running alongside the move.
                                                                   _soundPlayer.PlaySound(TileDisappearSoundId, false, false, false);
                                                               }, true),
                                                               new RewardToPointMoveAction(
                                                                   _metaMiniGameView.ThrowableDicesRoot,
                                                                   vc.Content,
                                                                   start,
                                                                   end,
                                                                   0.0f,
                                                                   true,
                                                                   false)),
                              stopToken );


            // The reward model goes to the progress bar animator, which builds the increase from
            // it; the awaited move action is the first step of this sequence.
            return new Sequence( rewardMoveAndDisappearAction,
                                 _progressBarAnimator.GetIncreaseAction( reward ) );
        }
    }
}
