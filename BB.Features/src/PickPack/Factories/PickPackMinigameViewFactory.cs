/*
 * Builds the PickPack minigame view from the shared data context. The base view is created for the
 * context's theme, and a chain of steps then fills it in: stage indicators, packs, event rewards,
 * the album, the balance text, and finally the timer or round ribbon. Every step reads the same
 * `IPickPackDataContext`. `SetupStageIndicatorsAsync` is public and also runs here as one of the
 * chained tasks.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Data;
using BB.Features.PickPack.Commands;
using BB.Features.PickPack.Views;
using BB.Features.Rewards.Command;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.PickPack.Factories
{
    internal class PickPackMinigameViewFactory : IPickPackMinigameViewFactory
    {
        private readonly IPickPackDataContext _context;
        private readonly IPickPackViewsFactory _viewsFactory;
        private readonly ISetupPacksCommand _setupPacksCommand;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly ISetupAlbumCommand _setupAlbumCommand;

        public PickPackMinigameViewFactory(IPickPackDataContext context, IPickPackViewsFactory viewsFactory, ISetupPacksCommand setupPacksCommand, ISetupRewardsComponentCommand setupRewardsComponentCommand, ISetupAlbumCommand setupAlbumCommand)
        {
            _context = context;
            _viewsFactory = viewsFactory;
            _setupPacksCommand = setupPacksCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _setupAlbumCommand = setupAlbumCommand;
        }

        public Task<IOperationResult<IMinigameView>> CreateAsync(CancellationToken token)
        {
            // A `RecompletionNumber` of 0 means the event is being played for the first time. Any
            // higher value means it is a repeat round, and that flag picks which of the
            // conditional steps below run.
            var isFirstCompletion = _context.RecompletionNumber == 0;

            // The timer steps are conditioned on opposite values of the flag, so exactly one runs.
            // On a first completion the countdown starts and the ribbon is skipped. Otherwise the
            // timer is hidden and the ribbon shows the round as `RecompletionNumber + 1`, so a
            // `RecompletionNumber` of 2 displays round 3.
            return new ViewFactoryFlow<IMinigameView>(() => _viewsFactory.CreateMinigameViewAsync(_context.ThemeName, token), token, "Setup minigame view")
                .WithTask(v => SetupStageIndicatorsAsync(v, token))
                .WithTask(v => _setupPacksCommand.SetupPacksAsync(v, token))
                .WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(v.EventRewardComponent, _context.EventRewards, token))
                .WithTask(v => _setupAlbumCommand.SetupAlbumAsync(v, token))
                .WithVoid(v => v.Balance.SetBalance(_context.Balance.ToCommaSeparatedString()))
                .WithVoid(v => v.Timer.Hide(false), () => !isFirstCompletion)
                .WithVoid(v => v.Timer.StartTimer(_context.ExpirationDate), () => isFirstCompletion)
                .WithVoid(v => v.SetRoundRibbon(_context.RecompletionNumber + 1), () => !isFirstCompletion)
                .RunAsync();
        }

        /// <summary>
        /// Creates one indicator view per stage in a single
        /// `TransactionsFacade.CreateAllOrDisposeAsync` call. The selector ignores the stage and
        /// only uses the count, then pairs each result with its stage by position.
        /// </summary>
        public async Task<IOperationResult> SetupStageIndicatorsAsync(IMinigameView minigameView, CancellationToken token)
        {
            var createStageIndicatorsOperation = await TransactionsFacade.CreateAllOrDisposeAsync(token, _context.Stages.Select(card => _viewsFactory.CreateStageIndicatorViewAsync(_context.ThemeName, token)).WrapTasksWithFunc());
            // When the creation is cancelled, the method returns before touching the view, so no
            // indicator is added to it.
            if (createStageIndicatorsOperation.IsCancelled)
            {
                return OperationResult.Cancelled;
            }

            _context.Stages.ForEach((stage, index) =>
            {
                // This relies on `Result` keeping the order of `_context.Stages`, so the stage at
                // index 2 gets the third created indicator and is registered under that stage's
                // `Id`.
                var indicator = createStageIndicatorsOperation.Result[index];
                indicator.SetData(stage);
                minigameView.AddStageIndicatorView(stage.Id, indicator);
            });

            return OperationResult.Completed;
        }
    }
}
