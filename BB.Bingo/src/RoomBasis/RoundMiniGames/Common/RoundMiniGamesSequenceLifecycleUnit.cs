/*
 * Start asks the provider for this round's mini-games, passing the owning controller. Play runs
 * them one after another: for each it makes a fresh show unit with the shared view context and
 * awaits its start, play and finish before the next begins. Finish has nothing to do.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using BB.Flows.Units;

namespace BB.Bingo.RoomBasis.RoundMiniGames.Common
{
    /// <summary>
    /// Gets this round's mini-games on start and plays them in priority order, each through its
    /// own show unit.
    /// </summary>
    internal class RoundMiniGamesSequenceLifecycleUnit : LifecycleUnitBase, IRoundMiniGamesSequenceLifecycleUnit
    {
        private readonly ControllerBase _controller;
        private readonly IViewContext _viewContext;
        private readonly IRoundMiniGamesProvider _miniGamesProvider;
        private readonly Func<IBingoMiniGame, IViewContext, IShowRoundMiniGameLifecycleUnit> _showUnitFactory;

        /// <summary>
        /// Starts empty, so play loops zero times if the provider's result did not complete.
        /// </summary>
        private ICollection<IBingoMiniGame> _miniGames = new List<IBingoMiniGame>();

        public RoundMiniGamesSequenceLifecycleUnit(
            ControllerBase controller,
            IViewContext viewContext,
            IRoundMiniGamesProvider miniGamesProvider,
            Func<IBingoMiniGame, IViewContext, IShowRoundMiniGameLifecycleUnit> showUnitFactory)
        {
            _controller = controller;
            _viewContext = viewContext;
            _miniGamesProvider = miniGamesProvider;
            _showUnitFactory = showUnitFactory;
        }

        protected override async Task OnStartAsync(CancellationToken token)
        {
            var result = await _miniGamesProvider.GetAsync(_controller, token);
            // Only a completed result replaces the list; otherwise the empty default stays.
            if (result.IsCompleted)
            {
                _miniGames = result.Result;
            }
        }

        protected override async Task OnPlayAsync(CancellationToken token)
        {
            foreach (var miniGame in _miniGames)
            {
                // Cancellation is checked only between mini-games; a running one sees it through
                // the token passed to its unit.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // A new unit per mini-game, so no show state carries over from the previous one.
                var showUnit = _showUnitFactory(miniGame, _viewContext);
                await showUnit.StartAsync(token);
                await showUnit.PlayAsync(token);
                await showUnit.FinishAsync(token);
            }
        }

        protected override Task OnFinishAsync(CancellationToken token) => Task.CompletedTask;
    }
}
