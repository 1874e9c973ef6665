/*
 * Gathers every info page for the bundle purchase screen from three sub-factories in a fixed
 * order: explanation video page, then boosters pages, then the common page. Each sub-factory is
 * used only when its IsActive is true, and a result that did not complete is left out. A
 * cancellation check after each stage throws OperationCanceledException. CreateAsync catches that
 * only when its own token was cancelled, disposes every page gathered so far and returns an empty
 * result; other exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages.Components;

using Core;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages
{
    internal class PurchaseBundlesInfoPagesFactory : IPurchaseBundlesInfoPagesFactory
    {
        private readonly IExplanationVideoInfoPageFactory _explanationVideoInfoPageFactory;
        private readonly IBoostersInfoPagesFactory _boostersInfoPagesFactory;
        private readonly ICommonInfoPagesFactory _commonInfoPagesFactory;

        public PurchaseBundlesInfoPagesFactory(IExplanationVideoInfoPageFactory explanationVideoInfoPageFactory, 
            IBoostersInfoPagesFactory boostersInfoPagesFactory, ICommonInfoPagesFactory commonInfoPagesFactory)
        {
            _explanationVideoInfoPageFactory = explanationVideoInfoPageFactory;
            _boostersInfoPagesFactory = boostersInfoPagesFactory;
            _commonInfoPagesFactory = commonInfoPagesFactory;
        }

        public async Task<OperationResult<IPurchaseBundlesInfoPage[]>> CreateAsync(CancellationToken token)
        {
            // The list is created here and filled inside FillPagesAsync, so pages added before a
            // cancellation are still reachable for disposal in the catch block.
            var pages = new List<IPurchaseBundlesInfoPage>();

            try
            {
                await FillPagesAsync(pages, token);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                foreach (var createdPage in pages)
                {
                    createdPage.Dispose();
                }

                return new OperationResult<IPurchaseBundlesInfoPage[]>();
            }

            return new OperationResult<IPurchaseBundlesInfoPage[]>(pages.ToArray());
        }

        private async Task FillPagesAsync(List<IPurchaseBundlesInfoPage> pages, CancellationToken token)
        {
            if (_explanationVideoInfoPageFactory.IsActive)
            {
                var explanationVideoInfoPage = await _explanationVideoInfoPageFactory.CreateAsync(token);

                if (explanationVideoInfoPage.IsCompleted)
                {
                    pages.Add(explanationVideoInfoPage.Result);
                }
            }

            // Checking between stages means a cancellation during one stage stops the next stage
            // from starting.
            token.ThrowIfCancellationRequested();

            if (_boostersInfoPagesFactory.IsActive)
            {
                var boostersInfoPage = await _boostersInfoPagesFactory.CreateAsync(token);

                if (boostersInfoPage.IsCompleted)
                {
                    pages.AddRange(boostersInfoPage.Result);
                }
            }

            token.ThrowIfCancellationRequested();

            if (_commonInfoPagesFactory.IsActive)
            {
                var commonInfoPage = await _commonInfoPagesFactory.CreateAsync(token);

                if (commonInfoPage.IsCompleted)
                {
                    pages.Add(commonInfoPage.Result);
                }
            }

            // This final check sends a cancellation during the last stage to the disposal path
            // too, instead of returning the pages.
            token.ThrowIfCancellationRequested();
        }
    }
}
