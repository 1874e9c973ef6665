/*
 * Builds the matching popup and, optionally, its multiplier panel, each as a ViewFactoryFlow that
 * loads a resource by path and then runs setup steps on the loaded view. Paths come from the path
 * resolver and depend on the current event's theme name, and for the multiplier also on its reel
 * count. The matching flow attaches the multiplier as a sub-item. Its last step hands the view the
 * theme's find-opponent countdown config, which PvpMatchingView needs before
 * StartFindingOpponentAsync reads it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Matching.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Command;
using BB.Features.ResourceConfig;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Matching.Factories
{
    internal class PvpMatchingViewsFactory : IPvpMatchingViewsFactory
    {
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPvpDataContext _context;
        private readonly IResourceConfigLoader _configLoader;
        private readonly IPvpPathResolver _pathResolver;
        
        public PvpMatchingViewsFactory(
            IPvpPathResolver pathResolver,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            ICreateResourceCommand createResourceCommand,
            IPvpDataContext context,
            IResourceConfigLoader configLoader)
        {
            _pathResolver = pathResolver;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _createResourceCommand = createResourceCommand;
            _context = context;
            _configLoader = configLoader;
        }
        
        /// <summary>
        /// The third WithSubItem lambda ties creating and attaching the multiplier to the current
        /// duel's ShowDuelRewards flag. Because every step is a lambda, the view path, the flag and
        /// the countdown config are read from the context when the flow runs, not when this method
        /// is called.
        /// </summary>
        public Task<IOperationResult<IPvpMatchingView>> CreateMatchingViewAsync(PvpMultiplierModel multiplier, CancellationToken token)
        {
            return new ViewFactoryFlow<IPvpMatchingView>(() => CreateViewAsync<IPvpMatchingView>(token, _pathResolver.ResolveMatchingViewPath(_context.Event.ThemeName)), token, "Create matching view")
                .WithSubItem(() => CreateMultiplierViewAsync(multiplier, token),
                    (view, multiplierView) => view.SetMultiplierView(multiplierView),
                    () => _context.Event.CurrentDuel.ShowDuelRewards)
                .WithVoid(view => view.SetupFindOpponentCountdown(GetConfig(_context.Event.ThemeName)))
                .RunAsync();
        }
        
        /// <summary>
        /// Fills the rewards component through the setup command with the winner rewards excluding
        /// credits, and writes the start and final reels and the jackpot flag that
        /// PvpMultiplierView.ShowRewardsAsync later branches on.
        /// </summary>
        private Task<IOperationResult<IPvpMultiplierView>> CreateMultiplierViewAsync(PvpMultiplierModel multiplier, CancellationToken token)
        {
            return new ViewFactoryFlow<IPvpMultiplierView>(() => CreateViewAsync<IPvpMultiplierView>(token, _pathResolver.ResolveMultiplierViewPath(_context.Event.ThemeName, multiplier.ReelsCount)), token, "Create multiplier view")
                .WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(v.RewardsComponent, multiplier.WinnerRewardsWithoutCredits, token))
                .WithVoid(v => v.Setup(multiplier.StartReels, multiplier.FinalReels, multiplier.IsJackpot))
                .RunAsync();
        }
        
        /// <summary>
        /// Shared loader for both views: the resource command fetches the asset at the given path
        /// with default download settings, and the result is recast to the requested view
        /// interface.
        /// </summary>
        private Task<IOperationResult<TView>> CreateViewAsync<TView>(CancellationToken token, string path) where TView : IContentView
        {
            return _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<TView>();
        }
        
        private PvpFindOpponentCountdownConfig GetConfig(string themeName)
        {
            return _configLoader.GetConfig<PvpFindOpponentCountdownConfig>(_pathResolver.ResolveMatchingCountdownConfigPath(themeName));
        }
    }
}
