/*
 * Loads piggy room views from resource paths supplied by the path resolver. The bff badge needs
 * two resources, a tooltip and its content, which are created through
 * TransactionsFacade.CreateAllOrDisposeAsync and wired together only when that combined result is
 * completed. The round summary animation is a single resource. Every load goes through
 * CreatePiggyResourceAsync, which passes the caller's cancellation token to the resource command
 * and marks each completed resource ExternallyOwned.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Piggy.BffBadge;
using BB.Bingo.RoomModules.Piggy.BffBadge.Views;
using BB.Bingo.RoomModules.Piggy.RoundSummary.Views;
using BB.Features.Piggy.Common.Views;
using BB.Features.Piggy.Common;
using BB.Features.Resources;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.Piggy.Common
{
    internal class PiggyBingoViewsFactory : IPiggyBingoViewsFactory
    {
        private readonly IPiggyPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public PiggyBingoViewsFactory(
            IPiggyPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand)
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
        }

        public async Task<OperationResult<IPiggyBffBadgeTooltip>> CreateBffBadgeAsync(CancellationToken token)
        {
            var transactionResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateBffBadgeViewAsync(token),
                () => CreateBffBadgeContentViewAsync(token),
                token);

            // On any other outcome a default OperationResult carrying no tooltip is returned.
            if (transactionResult.IsCompleted)
            {
                var tooltip = transactionResult.Result.Item1;
                var contentView = transactionResult.Result.Item2;
                // Content is attached only after both views exist, so the returned tooltip is
                // already fully assembled.
                tooltip.SetContent(contentView);

                return new OperationResult<IPiggyBffBadgeTooltip>(tooltip);
            }

            return new OperationResult<IPiggyBffBadgeTooltip>();
        }

        public Task<OperationResult<IPiggyRoundSummaryAnimationView>> CreateSummaryAnimationViewAsync(CancellationToken token)
        {
            return CreatePiggyResourceAsync<IPiggyRoundSummaryAnimationView>(
                _pathResolver.GetDefaultBingoSummaryAnimationPath(), token);
        }

        private Task<OperationResult<IPiggyBffBadgeTooltip>> CreateBffBadgeViewAsync(CancellationToken token)
        {
            return CreatePiggyResourceAsync<IPiggyBffBadgeTooltip>(_pathResolver.GetDefaultBffBadgeViewPath(), token);
        }

        private Task<OperationResult<IPiggyBffBadgeContentView>> CreateBffBadgeContentViewAsync(CancellationToken token)
        {
            return CreatePiggyResourceAsync<IPiggyBffBadgeContentView>(_pathResolver.GetDefaultBffBadgeContentPath(),
                token);
        }

        /// <summary>
        /// Only a completed result is marked ExternallyOwned; a cancelled or failed result is
        /// returned untouched. Callers must therefore check it before reading Result.
        /// </summary>
        private async Task<OperationResult<TResource>> CreatePiggyResourceAsync<TResource>(string viewPath, CancellationToken token)
            where TResource : IPiggyDataContentView
        {
            var result = await _createResourceCommand.WithExternalCancellationToken(token)
                .ExecuteAsync<TResource>(viewPath);

            if (result.IsCompleted)
            {
                result.Result.ExternallyOwned();
            }

            return result;
        }
    }
}
