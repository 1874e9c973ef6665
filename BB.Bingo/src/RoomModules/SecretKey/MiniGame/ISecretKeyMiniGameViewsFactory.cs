/*
 * Creates the animated secret key mini-game view in two ways, with or without a reward model.
 */
using BB.Bingo.RoomModules.SecretKey.MiniGame.Views;
using BB.Features.Models.Rewards;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.SecretKey.MiniGame
{
    public interface ISecretKeyMiniGameViewsFactory
    {
        /// <summary>
        /// Overload taking the reward the view is built for; stopToken cancels creation.
        /// </summary>
        Task<OperationResult<ISecretKeyMiniGameAnimView>> CreateAsync(RewardModel reward, CancellationToken stopToken);
        Task<OperationResult<ISecretKeyMiniGameAnimView>> CreateAsync(CancellationToken stopToken);
    }
}
