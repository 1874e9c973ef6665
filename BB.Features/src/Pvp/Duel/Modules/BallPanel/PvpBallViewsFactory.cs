/*
 * Loads the themed ball and ball panel views as resources. The path resolver gives a
 * theme-specific path, the create-resource command loads it with the caller's token, and the
 * result is converted to an interface-typed operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Modules.BallPanel.Views;
using BB.Features.Resources;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.BallPanel
{
    internal class PvpBallViewsFactory : IPvpBallViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPvpPathResolver _pathResolver;

        public PvpBallViewsFactory(ICreateResourceCommand createResourceCommand, IPvpPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        #region IPvpBallViewsFactory

        /// <summary>
        /// Nothing is cached here: each call starts a new resource load for the given theme, and
        /// the token is passed through to that load.
        /// </summary>
        public Task<IOperationResult<IPvpBallView>> CreateBallViewAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IPvpBallView>(_pathResolver.ResolvePvpBallViewPath(themeName),
                    token: token).AsInterfaceAsync();
        }

        public Task<IOperationResult<IPvpBallPanelView>> CreateBallPanelViewAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IPvpBallPanelView>(_pathResolver.ResolvePvpBallPanelViewPath(themeName), token: token).AsInterfaceAsync();
        }

        #endregion
    }
}
