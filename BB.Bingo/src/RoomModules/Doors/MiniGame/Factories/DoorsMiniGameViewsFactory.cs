/*
 * Loads the doors mini game's views from the paths the path resolver gives. Worlds and the bubble
 * view are single loads that pass the caller's token straight through. Multipliers are loaded as a
 * group: one load delegate per requested view goes to TransactionsFacade.CreateAllOrDisposeAsync.
 * Only a completed group result is then initialised with the step model's multiplier and promo
 * flag.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Bingo.RoomModules.Doors.Common.Models;
using BB.Bingo.RoomModules.Doors.MiniGame.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Factories
{
    /// <summary>
    /// Loads the doors mini game's views by DoorsPathResolver's paths: a world by its number, the
    /// multipliers that fly from a picked door (each set to the step's multiplier and promo flag)
    /// and the bubble a touch leaves.
    /// </summary>
    internal class DoorsMiniGameViewsFactory : IDoorsMiniGameViewsFactory
    {
        private readonly IDoorsPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public DoorsMiniGameViewsFactory(IDoorsPathResolver pathResolver, ICreateResourceCommand createResourceCommand)
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
        }

        /// <summary>
        /// The world number only picks the path, so each world is a separate resource.
        /// </summary>
        public Task<OperationResult<IDoorsWorldView>> CreateWorldAsync(int worldNumber, CancellationToken cancellationToken) =>
            _createResourceCommand.ExecuteAsync<IDoorsWorldView>(_pathResolver.ResolveMiniGameWorldViewPath(worldNumber),
                DownloadSettings.Default, cancellationToken);

        public async Task<OperationResult<IDoorsMultiplierView[]>> CreateMultipliersAsync(int count, DoorsMiniGameStepModel model,
            CancellationToken cancellationToken)
        {
            // Enumerable.Range builds count delegates, each loading a new view from the same path.
            // For example, count 3 gives three loads. With count 0 the array is empty.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(cancellationToken,
                Enumerable.Range(0, count).Select(_ => (System.Func<Task<OperationResult<IDoorsMultiplierView>>>)(() =>
                    _createResourceCommand.ExecuteAsync<IDoorsMultiplierView>(_pathResolver.ResolveMiniGameMiltiplierViewPath(),
                        DownloadSettings.Default, cancellationToken))).ToArray());

            // Views are initialised only when the whole group completed, and the group result is
            // returned as is either way.
            if (result.IsCompleted)
            {
                foreach (var multiplier in result.Result)
                {
                    // Every multiplier in the batch gets the same value and promo flag from one
                    // step model.
                    multiplier.Init(model.Multiplier, model.IsPromo);
                }
            }

            return result;
        }

        /// <summary>
        /// Each call loads a new bubble view, so every touch can have its own instance.
        /// </summary>
        public Task<OperationResult<IDoorsBubbleClickView>> CreateBubbleClickViewAsync(CancellationToken cancellationToken) =>
            _createResourceCommand.ExecuteAsync<IDoorsBubbleClickView>(_pathResolver.ResolveBubbleClickPath(),
                DownloadSettings.Default, cancellationToken);
    }
}
