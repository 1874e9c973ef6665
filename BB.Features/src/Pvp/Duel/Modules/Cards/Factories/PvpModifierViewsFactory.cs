/*
 * Loads the themed modifier views that mark a card square, one for each pairing of side (user or
 * opponent) and modifier kind (default daub, free space, mole, star). Unlike the card views
 * factory, it takes the theme name from the caller instead of reading an event context, so the
 * caller decides which theme is used. Each public method only picks a path from the path resolver
 * and passes it to CreateModifierAsync. That method loads the path with default download settings
 * through the resource creation command.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Cards.Factories
{
    /// <summary>
    /// Представляет фабрику представлений модификаторов квадратов
    /// </summary>
    internal class PvpModifierViewsFactory : IPvpModifierViewsFactory
    {
        /// <summary>
        /// Builds the themed resource path for each modifier view; the theme name is passed through
        /// unchanged.
        /// </summary>
        private readonly IPvpPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public PvpModifierViewsFactory(IPvpPathResolver pathResolver, ICreateResourceCommand createResourceCommand)
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
        }

        #region Implementation of IPvpModifierViewsFactory

        /// <summary>
        /// The eight public methods are identical apart from the resolver call. A new modifier kind
        /// therefore needs a resolver path and a method of this same shape.
        /// </summary>
        public Task<IOperationResult<IPvpModifierView>> CreateUserDefaultDaubModifierAsync(string themeName,
            CancellationToken token)
        {
            return CreateModifierAsync(
                _pathResolver.ResolveUserDefaultDaubModifierViewPath(themeName),
                token);
        }

        public Task<IOperationResult<IPvpModifierView>> CreateOpponentDefaultDaubModifierAsync(string themeName,
            CancellationToken token)
        {
            return CreateModifierAsync(
                _pathResolver.ResolveOpponentDefaultModifierDaubViewPath(themeName),
                token);
        }

        public Task<IOperationResult<IPvpModifierView>> CreateUserFreeSpaceModifierAsync(string themeName,
            CancellationToken token)
        {
            return CreateModifierAsync(
                _pathResolver.ResolveUserFreeSpaceModifierViewPath(themeName),
                token);
        }

        public Task<IOperationResult<IPvpModifierView>> CreateOpponentFreeSpaceModifierAsync(string themeName,
            CancellationToken token)
        {
            return CreateModifierAsync(
                _pathResolver.ResolveOpponentFreeSpaceModifierViewPath(themeName),
                token);
        }

        public Task<IOperationResult<IPvpModifierView>> CreateUserMoleModifierAsync(string themeName,
            CancellationToken token)
        {
            return CreateModifierAsync(
                _pathResolver.ResolveUserMoleModifierViewPath(themeName),
                token);
        }

        public Task<IOperationResult<IPvpModifierView>> CreateOpponentMoleModifierAsync(string themeName,
            CancellationToken token)
        {
            return CreateModifierAsync(
                _pathResolver.ResolveOpponentMoleModifierViewPath(themeName),
                token);
        }

        public Task<IOperationResult<IPvpModifierView>> CreateUserStarModifierAsync(string themeName,
            CancellationToken token)
        {
            return CreateModifierAsync(_pathResolver.ResolveUserStarModifierViewPath(themeName), token);
        }

        public Task<IOperationResult<IPvpModifierView>> CreateOpponentStarModifierAsync(string themeName,
            CancellationToken token)
        {
            return CreateModifierAsync(_pathResolver.ResolveOpponentStarModifierViewPath(themeName), token);
        }

        #endregion

        /// <summary>
        /// Single loading point for every modifier view. The result passes through AsInterfaceAsync
        /// typed as IPvpModifierView, so all kinds share one result type.
        /// </summary>
        private Task<IOperationResult<IPvpModifierView>> CreateModifierAsync(string viewPath, CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IPvpModifierView>(viewPath, DownloadSettings.Default, token)
                .AsInterfaceAsync();
        }
    }
}
