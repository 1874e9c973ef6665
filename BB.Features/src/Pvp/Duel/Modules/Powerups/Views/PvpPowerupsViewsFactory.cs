/*
 * Creates the user's and the opponent's powerup icon views. Each create method runs a view factory
 * flow that loads the icon resource from a path chosen by powerup type, then calls SetPrice with
 * the model's price before handing the view back as an operation result. The two methods differ
 * only in which path mapper they use. Paths come from the path resolver and the current event's
 * theme name in the data context. The theme is read on every call, so icons follow whatever event
 * is active when they are created.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using BB.Features.Resources;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Views
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class PvpPowerupsViewsFactory : IPvpPowerupsViewsFactory
    {
        /// <summary>
        /// Loads the view resources, given a path and a cancellation token.
        /// </summary>
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPvpPathResolver _pathResolver;
        private readonly IPvpDataContext _context;

        public PvpPowerupsViewsFactory(IPvpDataContext context, ICreateResourceCommand createResourceCommand, IPvpPathResolver pathResolver)
        {
            _context = context;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        /// <inheritdoc />
        public Task<IOperationResult<IPvpPowerupIconView>> CreateUserPowerupIconViewAsync(PvpPowerupModel model,
            CancellationToken token) =>
            new ViewFactoryFlow<IPvpPowerupIconView>(() =>
                                         _createResourceCommand.ExecuteAsync<IPvpPowerupIconView>(
                                             MapTypeToUserPath(model.Type), cancellationToken: token).AsInterfaceAsync(), token,
                                     $"Create {model.Type} powerup icon").WithVoid(v => v.SetPrice(model.Price))
                                 .RunAsync();

        /// <inheritdoc />
        public Task<IOperationResult<IPvpPowerupIconView>> CreateOpponentPowerupIconViewAsync(PvpPowerupModel model,
            CancellationToken token) =>
            new ViewFactoryFlow<IPvpPowerupIconView>(() =>
                                         _createResourceCommand.ExecuteAsync<IPvpPowerupIconView>(
                                             MapTypeToOpponentPath(model.Type), cancellationToken: token).AsInterfaceAsync(), token,
                                     $"Create {model.Type} powerup icon").WithVoid(v => v.SetPrice(model.Price))
                                 .RunAsync();

        /// <summary>
        /// Maps a powerup type to the user-side icon path for the current theme. For example, Candy
        /// gives ResolveUserCandyPowerupIconViewPath(theme). Any type other than FogOfWar, Candy or
        /// Daub throws ArgumentOutOfRangeException.
        /// </summary>
        private string MapTypeToUserPath(PvpPowerupType type) => type switch
        {
            PvpPowerupType.FogOfWar => _pathResolver.ResolveUserFogOfWarPowerupIconViewPath(_context.EventInfo.ThemeName),
            PvpPowerupType.Candy => _pathResolver.ResolveUserCandyPowerupIconViewPath(_context.EventInfo.ThemeName),
            PvpPowerupType.Daub => _pathResolver.ResolveUserDaubPowerupIconViewPath(_context.EventInfo.ThemeName),
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
        };

        /// <summary>
        /// Same mapping as MapTypeToUserPath, but for the opponent-side icon paths. Unknown types
        /// throw in the same way.
        /// </summary>
        private string MapTypeToOpponentPath(PvpPowerupType type) => type switch
        {
            PvpPowerupType.FogOfWar => _pathResolver.ResolveOpponentFogOfWarPowerupIconViewPath(_context.EventInfo.ThemeName),
            PvpPowerupType.Candy => _pathResolver.ResolveOpponentCandyPowerupIconViewPath(_context.EventInfo.ThemeName),
            PvpPowerupType.Daub => _pathResolver.ResolveOpponentDaubPowerupIconViewPath(_context.EventInfo.ThemeName),
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
        };
    }
}
