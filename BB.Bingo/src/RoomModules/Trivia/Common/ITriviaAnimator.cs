/*
 * Declares an awaitable fly reward animation for a reward type and a progress value. It plays
 * against a trivia minigame view, is driven by a frame pulse, and can be cancelled by token.
 */
using BB.Features.Models.Rewards;
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using Monosyne;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal interface ITriviaAnimator
    {
        Task ShowFlyRewardAnimationAsync(RewardType type, int progress, ITriviaMiniGameView miniGameView, IFramePulse framePulse, CancellationToken token);
    }
}
