/*
 * Declares an internal factory with one asynchronous method that yields a mini-game internal view
 * inside an OperationResult and takes a stop token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.SecretKey.MiniGame.Views;
using Core;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary
{
    internal interface ISecretKeyInternalViewFactory
    {
        Task<OperationResult<ISecretKeyMiniGameInternalView>> CreateAsync(CancellationToken stopToken);
    }
}
