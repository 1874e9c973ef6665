/*
 * Creates the two blackout views as remote resources, each at the path the resolver gives and with
 * default download settings.
 */
namespace BB.Bingo.RoomModules.BlackOut.Common
{
    using Features.Resources;
    using Core;
    using Features.Resources.Remote.Models;
    using Views;
    using System.Threading;
    using System.Threading.Tasks;

    internal class BlackOutViewsFactory : IBlackOutViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBlackOutPathResolver _pathResolver;

        public BlackOutViewsFactory(ICreateResourceCommand createResourceCommand, IBlackOutPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        /// <summary>
        /// Returns the command's result directly; the controller creates this view together with
        /// the back view as one unit.
        /// </summary>
        public Task<OperationResult<IBlackOutFrontView>> CreateFrontViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IBlackOutFrontView>(
                _pathResolver.TryResolveFrontViewPath(),
                DownloadSettings.Default,
                cancellationToken);
        }

        /// <summary>
        /// Uses the curtain-under path, and the controller places this view below the room content.
        /// </summary>
        public Task<OperationResult<IBlackOutBackView>> CreateBackViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IBlackOutBackView>(
                _pathResolver.TryResolveBackViewPath(),
                DownloadSettings.Default,
                cancellationToken);
        }
    }
}
