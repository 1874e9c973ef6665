/*
 * Builds a pre-round promo badge from two resources resolved for an asset name: the badge view and
 * a holder view. The two are requested together through the transaction facade, and the badge is
 * then placed inside the holder. The holder is returned as the result. If the first attempt does
 * not complete, one more attempt is made with the fixed asset name "default_promo_badges".
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using BB.UnitOfWork;
using Core;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.PreRound
{
    [UsedImplicitly]
    internal class PreRoundPromoViewFactory : IPreRoundPromoViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPreRoundPromoPathResolver _pathsResolver;

        public PreRoundPromoViewFactory(
            ICreateResourceCommand createResourceCommand,
            IPreRoundPromoPathResolver pathsResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathsResolver = pathsResolver;
        }

        public async Task<OperationResult<IContentPromoBadgeView>> CreateAsync(
            string assetName,
            CancellationToken token)
        {
            OperationResult<IContentPromoBadgeView> first =
                await CreateInternalAsync(assetName, token);

            // Any result that is not completed falls through to the default asset name. That
            // second result is returned as-is, with no further fallback.
            if (first.IsCompleted)
            {
                return first;
            }

            // any error occured here create default promo
            return await CreateInternalAsync("default_promo_badges", token);
        }

        private async Task<OperationResult<IContentPromoBadgeView>> CreateInternalAsync(
            string assetName,
            CancellationToken token)
        {
            string badgePath = _pathsResolver.ResolveBadgePath(assetName);
            string badgeHolderPath = _pathsResolver.ResolveBadgeHolderPath(assetName);

            // Both resources are requested through the transaction facade with the same token and
            // default download settings; each path comes from the resolver for the same asset
            // name.
            OperationResult<(IContentPromoBadgeView, IBadgeHolderView)> badgeViewResult =
                await TransactionsFacade.CreateAllOrDisposeAsync(
                    () => _createResourceCommand.ExecuteAsync<IContentPromoBadgeView>(
                        badgePath,
                        DownloadSettings.Default,
                        token),
                    () => _createResourceCommand.ExecuteAsync<IBadgeHolderView>(
                        badgeHolderPath,
                        DownloadSettings.Default,
                        token),
                    token);

            // On cancellation an empty result is returned instead of touching the pair.
            if (badgeViewResult.IsCancelled)
            {
                return new OperationResult<IContentPromoBadgeView>();
            }

            var (badgeView, badgeHolderView) = (badgeViewResult.Result.Item1, badgeViewResult.Result.Item2);
            // The holder adds the badge under its placeholder, and the holder, not the bare badge,
            // becomes the returned view.
            badgeHolderView.SetBadgeView(badgeView);

            return new OperationResult<IContentPromoBadgeView>(badgeHolderView);
        }
    }
}
