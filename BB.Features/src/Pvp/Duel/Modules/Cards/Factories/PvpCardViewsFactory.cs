/*
 * Loads the themed views of a PvP duel card screen: bingo result animations, the user and opponent
 * cards, the bingo button, blocked-user overlays and per-square animations. Each method gets a
 * path from the path resolver, built from the theme name of the current event in the shared data
 * context. The theme name is read at call time. The path goes to the resource creation command
 * with default download settings, and the result is converted through AsInterfaceAsync. The two
 * card methods also register FillSquares on the loaded view through a ViewFactoryFlow, so the new
 * card's squares are filled from the given card model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Cards.Factories
{
    /// <summary>
    /// Представляет фабрику представлений карточек
    /// </summary>
    internal class PvpCardViewsFactory : IPvpCardViewsFactory
    {
        /// <summary>
        /// Loads a resource by path and returns an operation result; every view in this class is
        /// produced through it.
        /// </summary>
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPvpPathResolver _pathResolver;
        /// <summary>
        /// Source of the current event's theme name. It is read on each call, so a theme change
        /// affects only loads started afterwards.
        /// </summary>
        private readonly IPvpDataContext _context;

        public PvpCardViewsFactory(IPvpPathResolver pathResolver, ICreateResourceCommand createResourceCommand,
            IPvpDataContext context)
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _context = context;
        }

        #region Implementation of IPvpCardViewsFactory

        /// <summary>
        /// The three bingo animation methods differ only in the resolved path: opponent, good and
        /// late bingo.
        /// </summary>
        public Task<IOperationResult<IPvpOnCardAnimation>> CreateOpponentBingoViewAsync(CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IPvpOnCardAnimation>(_pathResolver.ResolveOpponentBingoViewPath(_context.Event.ThemeName),
                    DownloadSettings.Default, token)
                .AsInterfaceAsync();
        }

        public Task<IOperationResult<IPvpOnCardAnimation>> CreateGoodBingoViewAsync(CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IPvpOnCardAnimation>(_pathResolver.ResolveGoodBingoViewPath(_context.Event.ThemeName),
                    DownloadSettings.Default, token)
                .AsInterfaceAsync();
        }

        public Task<IOperationResult<IPvpOnCardAnimation>> CreateLateBingoViewAsync(CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IPvpOnCardAnimation>(_pathResolver.ResolveLateBingoViewPath(_context.Event.ThemeName),
                    DownloadSettings.Default, token)
                .AsInterfaceAsync();
        }

        /// <summary>
        /// A lambda is passed rather than a started task, so the load begins only when the flow
        /// invokes it. Inside the lambda, the call with just a token binds to the private overload
        /// below, not to this method, so there is no recursion. The captured card model is used
        /// only to fill the squares of the loaded view.
        /// </summary>
        public Task<IOperationResult<IPvpUserCardView>> CreateUserCardViewAsync(PvpCardModel card,
            CancellationToken token)
        {
            return new ViewFactoryFlow<IPvpUserCardView>(
                    () => CreateUserCardViewAsync(token),
                    token,
                    "Create user card view")
                .WithVoid(v => v
                    .FillSquares(card))
                .RunAsync();
        }

        /// <summary>
        /// Same flow as for the user card, but with the opponent card view and its own private
        /// loader overload.
        /// </summary>
        public Task<IOperationResult<IPvpOpponentCardView>> CreateOpponentCardViewAsync(PvpCardModel card,
            CancellationToken token)
        {
            return new ViewFactoryFlow<IPvpOpponentCardView>(
                    () => CreateOpponentCardViewAsync(token),
                    token,
                    "Create opponent card view")
                .WithVoid(v => v
                    .FillSquares(card))
                .RunAsync();
        }

        /// <summary>
        /// Per-square animations share CreateOnSquareAnimationViewAsync; only the resolved path
        /// differs.
        /// </summary>
        public Task<IOperationResult<IPvpOnSquareAnimation>> CreateUserBadDaubViewAsync(CancellationToken token)
        {
            return CreateOnSquareAnimationViewAsync(
                _pathResolver.ResolveUserBadDaubViewPath(_context.Event.ThemeName),
                token);
        }

        public Task<IOperationResult<IPvpBingoButtonView>> CreateBingoButtonViewAsync(CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IPvpBingoButtonView>(
                    _pathResolver.ResolveBingoButtonViewPath(_context.Event.ThemeName),
                    DownloadSettings.Default,
                    token)
                .AsInterfaceAsync();
        }

        /// <summary>
        /// MapTypeToBlockedViewPath runs before any task exists. An unsupported blocking type
        /// therefore throws ArgumentOutOfRangeException straight to the caller instead of producing
        /// a faulted task.
        /// </summary>
        public Task<IOperationResult<IPvpUserBlockedView>> CreateUserBlockedViewAsync(
            UserBlockingType blockingType,
            CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IPvpUserBlockedView>(
                    MapTypeToBlockedViewPath(blockingType),
                    DownloadSettings.Default,
                    token)
                .AsInterfaceAsync();
        }

        /// <summary>
        /// The user and opponent hammer and mole disappear animations follow the same pattern, each
        /// with its own resolver method.
        /// </summary>
        public Task<IOperationResult<IPvpOnSquareAnimation>> CreateUserHammerDisappearAnimationViewAsync(
            CancellationToken token)
        {
            return CreateOnSquareAnimationViewAsync(
                _pathResolver.ResolveUserHammerDisappearAnimationViewPath(_context.Event.ThemeName),
                token);
        }

        public Task<IOperationResult<IPvpOnSquareAnimation>> CreateOpponentHammerDisappearAnimationViewAsync(
            CancellationToken token)
        {
            return CreateOnSquareAnimationViewAsync(
                _pathResolver.ResolveOpponentHammerDisappearAnimationViewPath(_context.Event.ThemeName),
                token);
        }

        public Task<IOperationResult<IPvpOnSquareAnimation>> CreateUserMoleDisappearAnimationViewAsync(
            CancellationToken token)
        {
            return CreateOnSquareAnimationViewAsync(
                _pathResolver.ResolveUserMoleDisappearAnimationViewPath(_context.Event.ThemeName),
                token);
        }

        public Task<IOperationResult<IPvpOnSquareAnimation>> CreateOpponentMoleDisappearAnimationViewAsync(
            CancellationToken token)
        {
            return CreateOnSquareAnimationViewAsync(
                _pathResolver.ResolveOpponentMoleDisappearAnimationViewPath(_context.Event.ThemeName),
                token);
        }

        #endregion

        /// <summary>
        /// Plain loaders used as the flow's factory lambdas. Being private, they keep outside
        /// callers on the overloads that also fill squares.
        /// </summary>
        private Task<IOperationResult<IPvpUserCardView>> CreateUserCardViewAsync(CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IPvpUserCardView>(_pathResolver.ResolveUserCardViewPath(_context.Event.ThemeName),
                    DownloadSettings.Default, token)
                .AsInterfaceAsync();
        }

        private Task<IOperationResult<IPvpOpponentCardView>> CreateOpponentCardViewAsync(CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IPvpOpponentCardView>(_pathResolver.ResolveOpponentCardViewPath(_context.Event.ThemeName),
                    DownloadSettings.Default, token)
                .AsInterfaceAsync();
        }

        /// <summary>
        /// Maps a blocking reason to its themed overlay path. BadDaubLimitReached and BadBingo are
        /// the only handled values; any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private string MapTypeToBlockedViewPath(UserBlockingType blockingType)
        {
            switch (blockingType)
            {
                case UserBlockingType.BadDaubLimitReached:
                    return _pathResolver.ResolveUserBlockedByBadDaubsLimitViewPath(_context.Event.ThemeName);
                case UserBlockingType.BadBingo:
                    return _pathResolver.ResolveUserBlockedByBadBingoViewPath(_context.Event.ThemeName);
                default:
                    throw new ArgumentOutOfRangeException(nameof(blockingType), blockingType, null);
            }
        }

        /// <summary>
        /// Shared loader for on-square animations. The caller resolves the path, so this method
        /// does not read the context itself.
        /// </summary>
        private Task<IOperationResult<IPvpOnSquareAnimation>> CreateOnSquareAnimationViewAsync(string viewPath,
            CancellationToken token)
        {
            return _createResourceCommand
                .ExecuteAsync<IPvpOnSquareAnimation>(viewPath, DownloadSettings.Default, token)
                .AsInterfaceAsync();
        }
    }
}
