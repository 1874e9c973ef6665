/*
 * Builds a PvpTutorialModel for the current session user. It resolves the config path from the
 * active event's theme name and loads that config through the resource loader, falling back to
 * PvpTutorialConfig.Default. If the token is cancelled by the time loading finishes, the result
 * carries no model.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Pvp.Core;
using BB.Features.ResourceConfig;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Models
{
    internal class PvpTutorialModelFactory : IPvpTutorialModelFactory
    {
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IPvpPathResolver _pathResolver;
        private readonly IPvpDataContext _context;
        private readonly GameSession _session;

        public PvpTutorialModelFactory(GameSession session, IPvpDataContext context,
            IPvpPathResolver pathResolver, IResourceConfigLoader resourceConfigLoader)
        {
            _session = session;
            _context = context;
            _pathResolver = pathResolver;
            _resourceConfigLoader = resourceConfigLoader;
        }

        public async Task<IOperationResult<PvpTutorialModel>> CreateAsync(CancellationToken token)
        {
            var config = await GetTutorialConfigAsync(token);
            if (token.IsCancellationRequested)
            {
                // Cancellation yields a result built with no model instead of throwing.
                return new OperationResult<PvpTutorialModel>();
            }
            // The model is only created here; Start must still be called on it before the cards
            // are set.
            return new OperationResult<PvpTutorialModel>(PvpTutorialModel.Create(config, _session.UserProfile));
        }
        
        private Task<PvpTutorialConfig> GetTutorialConfigAsync(CancellationToken token)
        {
            // The path depends on _context.Event, so the event must be set before this runs.
            var tutorialConfigPath = _pathResolver.ResolveTutorialConfigPath(_context.Event.ThemeName);
            return _resourceConfigLoader.GetConfigOrDefaultAsync(tutorialConfigPath,
                PvpTutorialConfig.Default, token);
        }
    }
}
