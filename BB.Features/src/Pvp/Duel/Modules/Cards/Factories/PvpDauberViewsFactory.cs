/*
 * Loads the default user and opponent dauber views for a theme. Each method resolves a
 * theme-specific path and loads it as a UiControl through the create-resource command with the
 * given token. The result is then converted to an interface result and, covariantly, to
 * IContentView, so callers only see the content view type.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Pvp.Core;
using BB.Features.Resources;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Cards.Factories
{
    internal class PvpDauberViewsFactory : IPvpDauberViewsFactory
    {
        private readonly IPvpPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public PvpDauberViewsFactory(IPvpPathResolver pathResolver, ICreateResourceCommand createResourceCommand)
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
        }

        #region IPvpDauberViewsFactory

        public Task<IOperationResult<IContentView>> CreateDefaultUserDauberAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<UiControl>(_pathResolver.ResolveDefaultUserDauberViewPath(themeName),
                    token: token).AsInterfaceAsync().AsCovariantAsync<IContentView, UiControl>();
        }

        /// <summary>
        /// Same steps as the user dauber; only the resolved path is different.
        /// </summary>
        public Task<IOperationResult<IContentView>> CreateDefaultOpponentDauberAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<UiControl>(_pathResolver.ResolveDefaultOpponentDauberViewPath(themeName),
                    token: token).AsInterfaceAsync().AsCovariantAsync<IContentView, UiControl>();
        }

        #endregion
    }
}
