/*
 * Builds the revealing view for a pack, for either a regular (points) pack or a duplicates pack.
 * Two private builders produce the shared base flow. That flow creates the view from the pack id
 * and theme, attaches a benefit badge when the pack has one, sets the purchase type and adds the
 * view to the minigame's reveal placeholder for that pack. The public methods extend that flow
 * with progress, a purchase indication or card views, and then run it. A pack model of any other
 * type gets an empty `OperationResult` without any view being created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Data;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Packs;
using BB.Features.Utils;
using BB.Utils;
using Core;

namespace BB.Features.PickPack.Factories
{
    internal class PickPackRevealingPackViewFactory : IPickPackRevealingPackViewFactory
    {
        private readonly IPickPackCardViewFactory _cardViewFactory;
        private readonly IPickPackViewsFactory _viewsFactory;
        private readonly IPickPackDataContext _context;

        public PickPackRevealingPackViewFactory(IPickPackCardViewFactory cardViewFactory, IPickPackViewsFactory viewsFactory, IPickPackDataContext context)
        {
            _cardViewFactory = cardViewFactory;
            _viewsFactory = viewsFactory;
            _context = context;
        }

        /// <summary>
        /// Used for duplicate conversion. Only duplicates packs are accepted, and the progress
        /// shows the pack's real state, so `Current` 3 with `Max` 5 displays 3 of 5.
        /// </summary>
        public Task<IOperationResult<IRevealingPackView>> CreateForConversionAsync(IMinigameView minigameView, PackModelBase packModel, CancellationToken token)
        {
            switch (packModel)
            {
                case RegularPackModel _:
                    // Conversion is not allowed for regular packs, so they fail loudly instead of
                    // producing a view.
                    throw new InvalidOperationException("Duplicate conversion is supported only for duplicates pack");

                case DuplicatesPackModel duplicatesPackModel:
                    return GetDuplicatesViewFactoryFlow(minigameView, duplicatesPackModel, token)
                        .WithVoid(v =>
                        {
                            v.ShowPurchaseTypeIndication();
                        })
                        .WithVoid(v =>
                        {
                            v.SetProgress(duplicatesPackModel.Current, duplicatesPackModel.Max);
                        })
                        .RunAsync();
            }

            // Reached only for pack models that match neither case, returning a result built with
            // no view.
            return Task.FromResult((IOperationResult<IRevealingPackView>)new OperationResult<IRevealingPackView>());
        }

        /// <summary>
        /// Builds the view shown when a pack is opened, with the given cards added as child views
        /// created by the card view factory.
        /// </summary>
        public Task<IOperationResult<IRevealingPackView>> CreateAsync(IMinigameView minigameView, IReadOnlyList<CardModelBase> cards, PackModelBase packModel, CancellationToken token)
        {
            switch (packModel)
            {
                // Regular packs use the points flow, which also shows the price, and then add the
                // card views.
                case RegularPackModel regularPackModel:
                    return
                        GetPointsPackViewFactoryFlow(minigameView, regularPackModel, token)
                            .WithSubItem(() => _cardViewFactory.CreateViewsAsync(cards, token),
                                (view, set) => view.AddCardViews(set.Views))
                            .RunAsync();

                case DuplicatesPackModel duplicatesPackModel:
                    // For duplicates packs the progress is forced to full (`Max` of `Max`, e.g. 5
                    // of 5) because the pack is being opened, and the purchase indication is shown
                    // before the cards are added.
                    return GetDuplicatesViewFactoryFlow(minigameView, duplicatesPackModel, token)
                        .WithVoid(v => v.SetProgress(duplicatesPackModel.Max, duplicatesPackModel.Max))
                        .WithVoid(v => v.ShowPurchaseTypeIndication())
                        .WithSubItem(() => _cardViewFactory.CreateViewsAsync(cards, token),
                            (view, set) => view.AddCardViews(set.Views))
                        .RunAsync();
            }


            return Task.FromResult((IOperationResult<IRevealingPackView>)new OperationResult<IRevealingPackView>());
        }

        /// <summary>
        /// The badge model is null when no element has the `Benefit` type, or when that element is
        /// not a `BenefitBadgePackElementModel`. The condition on the badge step keeps the creation
        /// lambda from dereferencing a null model. The view is added to the placeholder with draw
        /// order `int.MaxValue` so it draws above the placeholder's other children.
        /// </summary>
        private ViewFactoryFlow<IRevealingPackView> GetDuplicatesViewFactoryFlow(IMinigameView minigameView, DuplicatesPackModel duplicatesPackModel, CancellationToken token)
        {
            var benefitBadgeModel =
                duplicatesPackModel.PackElements.FirstOrDefault(e => e.Type == PackPromoType.Benefit) as BenefitBadgePackElementModel;

            return new ViewFactoryFlow<IRevealingPackView>(() =>
                    _viewsFactory.CreateRevealingPackViewAsync(duplicatesPackModel.Id, _context.ThemeName, token), token,
                    "Setup revealing pack view")
                .WithSubItem(() => _viewsFactory.CreateBenefitBadgeViewAsync(benefitBadgeModel.BadgeTemplateId, _context.ThemeName, token),
                    (view, badge) => SetUpBenefitBadge(benefitBadgeModel, badge, view), () => benefitBadgeModel != null)
                .WithVoid(v => v.SetPurchaseType(duplicatesPackModel.PurchaseType))
                .WithVoid(v => minigameView.GetPackRevealPlaceholder(duplicatesPackModel.Id).AddChildWithDrawOrder(v, int.MaxValue));
        }

        /// <summary>
        /// Same shape as the duplicates flow, except the purchase type is fixed to `Points` instead
        /// of being read from the model, and the pack's price is set on the view.
        /// </summary>
        private ViewFactoryFlow<IRevealingPackView> GetPointsPackViewFactoryFlow(IMinigameView minigameView, RegularPackModel regularPackModel, CancellationToken token)
        {
            var benefitBadgeModel =
                regularPackModel.PackElements.FirstOrDefault(e => e.Type == PackPromoType.Benefit) as BenefitBadgePackElementModel;

            return new ViewFactoryFlow<IRevealingPackView>(() =>
                    _viewsFactory.CreateRevealingPackViewAsync(regularPackModel.Id, _context.ThemeName, token), token,
                    "Setup revealing pack view")
                .WithSubItem(() => _viewsFactory.CreateBenefitBadgeViewAsync(benefitBadgeModel.BadgeTemplateId, _context.ThemeName, token),
                    (view, badge) => SetUpBenefitBadge(benefitBadgeModel, badge, view), () => benefitBadgeModel != null)
                .WithVoid(v => v.SetPurchaseType(PackPurchaseType.Points))
                .WithVoid(v => v.SetPrice(regularPackModel.Price))
                .WithVoid(v => minigameView.GetPackRevealPlaceholder(regularPackModel.Id).AddChildWithDrawOrder(v, int.MaxValue));
        }

        /// <summary>
        /// An `Amount` of 0 leaves the badge's amount unset, but the badge is still attached to the
        /// pack.
        /// </summary>
        private static void SetUpBenefitBadge(BenefitBadgePackElementModel benefitBadgeModel, IBenefitBadgeView badge, IPackViewBase pack)
        {
            if (benefitBadgeModel.Amount != 0)
            {
                badge.SetAmount(benefitBadgeModel.Amount);
            }

            pack.SetBenefitBadge(badge);
        }
    }
}
