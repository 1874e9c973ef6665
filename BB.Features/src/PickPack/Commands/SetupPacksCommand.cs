/*
 * Creates the pack views for the minigame and fills each one from its pack model. SetupPacksAsync
 * walks _context.Packs in order and creates each view through a ViewFactoryFlow that runs
 * SetupPackAsync and then adds the view to the minigame view. SetupPackAsync applies the data for
 * the pack's purchase type, then each pack element in turn, which SetUpPackElementAsync maps to
 * badges or promo prices. Unsupported pack or element types are logged as errors and skipped.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Data;
using BB.Features.PickPack.Factories;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Packs;
using BB.Features.Utils;
using BB.Features.Utils.Showing.Views;
using BB.Features.Rewards.Command;
using BB.Utils;
using Core;
using XLog;
using LogCategory = BB.Logging.LogCategory;

namespace BB.Features.PickPack.Commands
{
    internal class SetupPacksCommand : ISetupPacksCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("SetupPacksCommand", LogCategory.Bingo);
        
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IPickPackViewsFactory _viewsFactory;
        private readonly IPickPackDataContext _context;
        
        public SetupPacksCommand(IPickPackDataContext context,
            IPickPackViewsFactory viewsFactory, 
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _context = context;
            _viewsFactory = viewsFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public async Task<IOperationResult> SetupPacksAsync(IMinigameView minigameView, CancellationToken token)
        {
            // The loop also stops when cancellation is seen between packs. In that case the packs
            // added so far stay in the view and Completed is returned, while a cancelled view flow
            // returns its own Cancelled result.
            for (var i = 0; i < _context.Packs.Count && !token.IsCancellationRequested; i++)
            {
                var packModel = _context.Packs[i];
                var createViewOperation = await new ViewFactoryFlow<IPackView>(() => _viewsFactory.CreatePackViewAsync(packModel.Id, _context.ThemeName, token), token, $"Setup pack view {i}")
                    .WithTask(packView => SetupPackAsync(packView, packModel, token))
                    .WithVoid(minigameView.AddPackView).RunAsync();

                if (createViewOperation.IsCancelled)
                    return createViewOperation;
            }
            
            return OperationResult.Completed;
        }

        public async Task SetupPackAsync(IPackView pack, PackModelBase packModel, CancellationToken token)
        {
            pack.Id = packModel.Id;
            pack.SetPurchaseType(packModel.PurchaseType);
            // Promos are reset before any element is applied, so promo state set earlier on this
            // view does not carry over.
            pack.ResetPromos();
            switch (packModel)
            {
                case RegularPackModel regularPackModel:
                    pack.SetPrice(regularPackModel.Price);
                    break;
                case DuplicatesPackModel duplicatesPackModel:
                    pack.SetProgress(duplicatesPackModel.Current, duplicatesPackModel.Max);
                    break;
                // An unsupported model returns here before any pack element is applied.
                default:
                    Log.Error($"Pack with purchase type {packModel.PurchaseType} is not supported");
                    return;
            }

            // Elements are applied one at a time, each awaited; once cancellation is seen, no
            // further element is started.
            for (var i = 0; i < packModel.PackElements.Count && !token.IsCancellationRequested; i++)
                await SetUpPackElementAsync(pack, packModel.PackElements[i], token);
        }
        
        private async Task SetUpPackElementAsync(IPackView pack, PackElementModel element, CancellationToken token)
        {
            switch (element)
            {
                case ExtraRewardBadgePackElementModel extraRewardBadgeModel:
                    pack.ShowExtraRewardBadge(extraRewardBadgeModel.Expiration);
                    // The badge is shown with its expiration first, then its reward component is
                    // filled with the element's rewards.
                    await _setupRewardsComponentCommand.ExecuteAsync(pack.BadgeRewardComponent, extraRewardBadgeModel.Rewards, token);
                    break;
                case BenefitBadgePackElementModel benefitBadgeModel:
                {
                    var name = $"Setup benefit badge with template id {benefitBadgeModel.BadgeTemplateId}";
                    // A benefit badge view is created for each such element, and SetAmount runs
                    // only when Amount is non-zero. The badge is attached to the pack only if the
                    // creation flow completed; otherwise the pack gets no benefit badge.
                    var createBenefitViewOperation = await new ViewFactoryFlow<IBenefitBadgeView>(() => _viewsFactory.CreateBenefitBadgeViewAsync(benefitBadgeModel.BadgeTemplateId, _context.ThemeName, token), token, name)
                        .WithVoid(v => v.SetAmount(benefitBadgeModel.Amount), () => benefitBadgeModel.Amount != 0).RunAsync();

                    if (createBenefitViewOperation.IsCompleted)
                        pack.SetBenefitBadge(createBenefitViewOperation.Result);
                    break;
                }
                case NewPricePackElementModel newPrice:
                    pack.EnablePromoPrice(newPrice.NewPrice, newPrice.Expiration);
                    break;
                default:
                    Log.Error($"Pack element with type {element.Type} is not supported");
                    break;
            }
        }
    }
}
