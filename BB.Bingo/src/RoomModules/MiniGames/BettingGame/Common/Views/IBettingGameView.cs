/*
 * Extends the mini-game view with a bet selection event, a step button and a list of animation
 * names. It also takes assigned bet button and reward views and offers cancellable start and step
 * animations.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Bingo.RoomModules.MiniGames.Common.Views;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Units.Geometry;
using BB.Features.Models.Rewards;
using Monosyne.Visual3.Rendering;

namespace BB.Bingo.RoomModules.MiniGames.BettingGame.Common.Views
{
    public interface IBettingGameView : IMiniGameView
    {
        event Action<MiniGameBetModel> BetSelected;
        
        string[] AnimationNames { get; }
        
        ButtonNode StepButton { get; }
        
        /// <summary>
        /// Bet buttons arrive through params, so any number can be assigned in one call.
        /// </summary>
        void AssignBetButtons(params IBettingGameBetButtonView[] buttons);
        
        void AssignFlyingReward(IBettingGameRewardView view);
        
        /// <summary>
        /// Rewards are placed by integer position, the same kind of position ConfigureReward and
        /// PlayStepAnimationAsync take.
        /// </summary>
        void AssignReward(int position, IBettingGameRewardView view);
        
        void ConfigureReward(int position, RewardModel reward);
        
        Task PlayStartAnimationAsync(CancellationToken cancellationToken);
        
        /// <summary>
        /// Takes an animation name as a string along with the position and reward it applies to.
        /// </summary>
        Task PlayStepAnimationAsync(string name, int position, RewardModel reward, CancellationToken token);
    }
}
