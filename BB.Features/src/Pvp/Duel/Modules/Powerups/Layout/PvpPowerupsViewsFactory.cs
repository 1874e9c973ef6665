/*
 * Creates powerup views for a duel. Each method resolves a theme-specific resource path, loads it
 * through the resource command and returns an operation result typed as the requested view
 * interface. Fly modifier and fog views take the theme name from the caller, while icon views and
 * the UI config use the theme of the current event in the data context. After loading, icon
 * creation also sets the price from the model, and the config load passes
 * PvpPowerupsUiConfig.Default as its fallback.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Modules.BallPanel;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.ResourceConfig;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    internal class PvpPowerupsViewsFactory : IPvpPowerupsViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IPvpPathResolver _pathResolver;
        private readonly IPvpDataContext _context;

        public PvpPowerupsViewsFactory(
            IPvpDataContext context,
            IResourceConfigLoader resourceConfigLoader,
            ICreateResourceCommand createResourceCommand,
            IPvpPathResolver pathResolver)
        {
            _context = context;
            _resourceConfigLoader = resourceConfigLoader;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        /// <summary>
        /// The user and opponent daub and whack-a-mole modifier views differ only in the resolved
        /// path; loading is shared in CreateFlyPowerupModifierViewAsync.
        /// </summary>
        public Task<IOperationResult<IPvpFlyPowerupModifierView>> CreateUserDaubPowerupModifierViewAsync(string themeName, CancellationToken token)
        {
            return CreateFlyPowerupModifierViewAsync(
                _pathResolver.ResolveUserDaubPowerupModifierViewPath(themeName), token);
        }

        public Task<IOperationResult<IPvpFlyPowerupModifierView>> CreateUserWhackAMolePowerupModifierViewAsync(string themeName, CancellationToken token)
        {
            return CreateFlyPowerupModifierViewAsync(
                _pathResolver.ResolveUserWhackAMolePowerupModifierViewPath(themeName), token);
        }

        public Task<IOperationResult<IPvpFlyPowerupModifierView>> CreateOpponentWhackAMolePowerupModifierViewAsync(string themeName, CancellationToken token)
        {
            return CreateFlyPowerupModifierViewAsync(
                _pathResolver.ResolveOpponentWhackAMolePowerupModifierViewPath(themeName), token);
        }

        public Task<IOperationResult<IPvpFogPowerupView>> CreateUserFogPowerupViewAsync(string themeName, CancellationToken token)
        {
            // Fog views are loaded directly instead of through the fly helper because they are
            // typed as a different view interface.
            return _createResourceCommand.ExecuteAsync<IPvpFogPowerupView>(
                    _pathResolver.ResolveUserFogPowerupViewPath(themeName),
                    DownloadSettings.Default,
                    token)
                .AsInterfaceAsync<IPvpFogPowerupView>();
        }

        public Task<IOperationResult<IPvpFogPowerupView>> CreateOpponentFogPowerupViewAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IPvpFogPowerupView>(
                    _pathResolver.ResolveOpponentFogPowerupViewPath(themeName),
                    DownloadSettings.Default,
                    token)
                .AsInterfaceAsync<IPvpFogPowerupView>();
        }

        public Task<IOperationResult<IPvpUserPowerupIconView>> CreateUserPowerupIconViewAsync(
            PvpPowerupModel model, CancellationToken token)
        {
            // The flow loads the icon resource, then runs the WithVoid step on the loaded view.
            // Its description names the powerup type, for example "Create Daub powerup icon".
            return new ViewFactoryFlow<IPvpUserPowerupIconView>(
                    () => _createResourceCommand.ExecuteAsync<IPvpUserPowerupIconView>(
                        MapTypeToUserPath(model.Type), DownloadSettings.Default, token)
                        .AsInterfaceAsync<IPvpUserPowerupIconView>(),
                    token, $"Create {model.Type} powerup icon")
                .WithVoid(v =>
                {
                    // The price is applied after loading, so the label reflects the model passed
                    // in rather than the resource's own text.
                    v.SetPrice(model.Price);
                })
                .RunAsync();
        }

        public Task<IOperationResult<IPvpPowerupIconView>> CreateOpponentPowerupIconViewAsync(
            PvpPowerupModel model, CancellationToken token)
        {
            // This is the same flow as the user icon, but it uses the opponent path mapping and
            // returns the base icon view interface.
            return new ViewFactoryFlow<IPvpPowerupIconView>(
                    () => _createResourceCommand.ExecuteAsync<IPvpPowerupIconView>(
                        MapTypeToOpponentPath(model.Type), DownloadSettings.Default, token)
                        .AsInterfaceAsync<IPvpPowerupIconView>(),
                    token, $"Create {model.Type} powerup icon")
                .WithVoid(v =>
                {
                    v.SetPrice(model.Price);
                })
                .RunAsync();
        }

        public Task<IOperationResult<IPvpFlyPowerupModifierView>> CreateOpponentDaubPowerupModifierViewAsync(string themeName, CancellationToken token)
        {
            return CreateFlyPowerupModifierViewAsync(
                _pathResolver.ResolveOpponentDaubPowerupModifierViewPath(themeName), token);
        }

        private Task<IOperationResult<IPvpFlyPowerupModifierView>> CreateFlyPowerupModifierViewAsync(string path, CancellationToken token)
        {
            // Every fly modifier factory funnels here: the resource at the path is created with
            // default download settings and exposed as the modifier interface.
            return _createResourceCommand.ExecuteAsync<IPvpFlyPowerupModifierView>(
                    path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IPvpFlyPowerupModifierView>();
        }

        private string MapTypeToUserPath(PvpPowerupType type)
        {
            // Maps FogOfWar, WhackAMole and Daub to user-side icon paths for the event's theme;
            // any other value throws ArgumentOutOfRangeException before any loading starts.
            switch (type)
            {
                case PvpPowerupType.FogOfWar:
                    return _pathResolver.ResolveUserFogOfWarPowerupIconViewPath(_context.Event.ThemeName);
                case PvpPowerupType.WhackAMole:
                    return _pathResolver.ResolveUserWhackAMolePowerupIconViewPath(_context.Event.ThemeName);
                case PvpPowerupType.Daub:
                    return _pathResolver.ResolveUserDaubPowerupIconViewPath(_context.Event.ThemeName);
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        private string MapTypeToOpponentPath(PvpPowerupType type)
        {
            // This is the opponent-side counterpart of MapTypeToUserPath, with the same three
            // handled types and the same exception for others.
            switch (type)
            {
                case PvpPowerupType.FogOfWar:
                    return _pathResolver.ResolveOpponentFogOfWarPowerupIconViewPath(_context.Event.ThemeName);
                case PvpPowerupType.WhackAMole:
                    return _pathResolver.ResolveOpponentWhackAMolePowerupIconViewPath(_context.Event.ThemeName);
                case PvpPowerupType.Daub:
                    return _pathResolver.ResolveOpponentDaubPowerupIconViewPath(_context.Event.ThemeName);
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        public Task<PvpPowerupsUiConfig> LoadConfigAsync(CancellationToken token)
        {
            // The config path uses the context's event theme, not a caller-supplied theme name.
            return _resourceConfigLoader.GetConfigOrDefaultAsync(
                _pathResolver.ResolvePowerupsConfigPath(_context.Event.ThemeName),
                PvpPowerupsUiConfig.Default, token);
        }
    }
}
