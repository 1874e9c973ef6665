/*
 * Loads the boosters info pages and fills their panels with modes from the BFF info model.
 * CreateAsync loads one page per path from GetPaths and hands out modes in order across all pages,
 * so the Nth panel overall gets the Nth mode, and panels past the mode count stay unfilled. Each
 * filled panel gets its mode, then either screen rewards (unlocked) or a lock stamp (locked), then
 * a chest icon. If cancellation has been requested by the end, every created page is disposed and
 * an empty result is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages.Components;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info.Views;
using BB.Bingo.RoomModules.TreasureChests.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using BB.Utils;

using Core;

using IStampView = BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info.Views.IStampView;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages
{
    internal class BoostersInfoPagesFactory : IBoostersInfoPagesFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IBffModuleInfoProvider _bffInfoProvider;
        private readonly IPreGameRackInfoProvider _preGameRackInfoProvider;
        private readonly IPreGameRackPathResolver _preGameRackPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ITreasureChestsPathResolver _treasureChestsPathResolver;

        public BoostersInfoPagesFactory(IUiFactory uiFactory, IBffModuleInfoProvider bffInfoProvider, IPreGameRackInfoProvider preGameRackInfoProvider, 
            IPreGameRackPathResolver preGameRackPathResolver, ICreateResourceCommand createResourceCommand, ITreasureChestsPathResolver treasureChestsPathResolver)
        {
            _uiFactory = uiFactory;
            _bffInfoProvider = bffInfoProvider;
            _preGameRackInfoProvider = preGameRackInfoProvider;
            _preGameRackPathResolver = preGameRackPathResolver;
            _createResourceCommand = createResourceCommand;
            _treasureChestsPathResolver = treasureChestsPathResolver;
        }

        public bool IsActive => true;
        public async Task<OperationResult<IBoostersInfoPage[]>> CreateAsync(CancellationToken token)
        {
            var infoModel = _bffInfoProvider.Model;
            // modeIndex is shared across pages, so each page continues where the previous one
            // stopped. With two pages of three panels and five modes, page one takes modes 0–2,
            // page two takes modes 3–4, and its last panel is left empty.
            var modeIndex = 0;
            var modes = infoModel.Modes;
            var pages = new List<IBoostersInfoPage>();

            foreach (var path in GetPaths())
            {
                var page = await CreatePageAsync(path, token);

                // A page whose load did not complete is skipped and uses up no modes, so the
                // following pages take those modes instead.
                if (page.IsCompleted)
                {
                    var createdPage = page.Result;
                    pages.Add(createdPage);

                    foreach (var infoPanel in createdPage.InfoPanels)
                    {
                        if (modeIndex >= modes.Length)
                        {
                            break;
                        }

                        await InitializePanelAsync(infoPanel, modes[modeIndex++], token);
                    }
                }
            }

            // Cancellation is checked only after all loading; the pages created so far are
            // disposed, so a cancelled call hands no pages to the caller.
            if (token.IsCancellationRequested)
            {
                pages.DisposeAll();
                return new OperationResult<IBoostersInfoPage[]>();
            }

            return new OperationResult<IBoostersInfoPage[]>(pages.ToArray());
        }

        private IEnumerable<string> GetPaths()
        {
            var config = _preGameRackInfoProvider.PurchaseBundlesRackConfig;

            // A count above 1 gives the numbered multi-page paths 1..count (count 3 gives pages 1,
            // 2 and 3). A count of 1 or less, including 0, still gives exactly one single-page
            // path.
            if (config.BoostersPagesCount > 1)
            {
                for (var page = 1; page <= config.BoostersPagesCount; page++)
                {
                    yield return _preGameRackPathResolver.ResolveBoostersInfoMultiPageViewPath(page);
                }
            }
            else
            {
                yield return _preGameRackPathResolver.ResolveBoostersInfoPageViewPath();
            }
        }

        private Task<OperationResult<IBoostersInfoPage>> CreatePageAsync(string path, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IBoostersInfoPage>(path, DownloadSettings.Default, token);
        }

        /// <summary>
        /// SetMode runs first and applies the name and the active or deactive state. Rewards are
        /// set only for unlocked modes and a lock stamp only for locked ones, while a chest view is
        /// requested in both cases. A stamp or chest load that does not complete leaves that slot
        /// as it was.
        /// </summary>
        private async Task InitializePanelAsync(IBoosterInfoPanelComponent component, Bff.Common.Models.ModeModel mode, CancellationToken token)
        {
            component.SetMode(mode);

            if (mode.Availability.IsUnlocked)
            {
                component.SetScreenRewards(mode.ScreenRewards);
            }
            else
            {
                var lockStampView = await GetLockStampViewAsync(mode, token);

                if (lockStampView.IsCompleted)
                {
                    var createdLockStampView = lockStampView.Result;
                    component.SetLockStampView(createdLockStampView);
                }
            }

            var chestView = await GetChestViewAsync(mode, token);

            if (chestView.IsCompleted)
            {
                var createdChestView = chestView.Result;
                component.SetChestView(createdChestView);
            }
        }

        private async Task<IOperationResult<IContentView>> GetChestViewAsync(Bff.Common.Models.ModeModel mode, CancellationToken token)
        {
            // The chest comes from the first bundle of the mode; First() throws if the mode has no
            // bundles.
            var chestModel = mode.Bundles.First().Chest;
            var chestLevel = chestModel.Level;
            var chestIconPath = _treasureChestsPathResolver.ResolveChestIconPath(chestLevel);

            return await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(chestIconPath, DownloadSettings.Default, token);
        }

        private async Task<OperationResult<IStampView>> GetLockStampViewAsync(Bff.Common.Models.ModeModel mode, CancellationToken token)
        {
            // The availability is assigned only when the stamp view was created; the result is
            // returned either way, and the caller checks IsCompleted again.
            var view = await _uiFactory.CreateOrDisposeAsync<PurchaseCards.Tabs.Info.Views.IStampView>(token);

            if (view.IsCompleted)
            {
                view.Result.DataModel = mode.Availability;
            }

            return view;
        }
    }
}
