/*
 * Builds the stats panel view and its chest content. CreateStatsView creates the panel, installs a
 * built-in chest icon as its default chest and, on request, attaches the merged city tooltip.
 * CreateCustomChestViewAsync separately loads a remote chest icon chosen by the level of the chest
 * in the selected bundle. It yields a content view of the kind the panel's SetChestView accepts,
 * or, while the bundle module is inactive, a result made without loading anything.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Stats.StatsTable.Views;
using BB.Bingo.RoomModules.TreasureChests.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomBasis.Stats.Common
{
    internal sealed class StatsViewsFactory : IStatsViewsFactory
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly Assets.IUiFactory _uiFactory;
        private readonly ITreasureChestsPathResolver _treasureChestsPathResolver;
        private readonly IStatsInfoProvider _statsInfoProvider;
        private readonly IStatsViewPathResolver _statsViewPathResolver;

        public StatsViewsFactory(
            IBffModuleInfoProvider bffModuleInfoProvider,
            ICreateResourceCommand createResourceCommand,
            Assets.IUiFactory uiFactory,
            ITreasureChestsPathResolver treasureChestsPathResolver,
            IStatsInfoProvider statsInfoProvider,
            IStatsViewPathResolver statsViewPathResolver)
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _createResourceCommand = createResourceCommand;
            _uiFactory = uiFactory;
            _treasureChestsPathResolver = treasureChestsPathResolver;
            _statsInfoProvider = statsInfoProvider;
            _statsViewPathResolver = statsViewPathResolver;
        }

        public async Task<IOperationResult<Assets.IContentView>> CreateCustomChestViewAsync(CancellationToken token)
        {
            // SelectedBundle and its Chest are read only while the bundle module is active; the
            // chest level alone picks the icon path.
            if (_bffModuleInfoProvider.IsActive)
            {
                var chestModel = _bffModuleInfoProvider.SelectedBundle.Chest;
                var chestPath = _treasureChestsPathResolver.ResolveChestIconPath(chestModel.Level);

                return await _createResourceCommand
                    .ExecuteAsync<RemoteResourceContentView>(chestPath, DownloadSettings.Default, token);
            }
            // Inactive bundle module: nothing is downloaded and a newly constructed result is
            // returned.
            return new OperationResult<Assets.IContentView>();
        }
        
        public IStatsView CreateStatsView(bool withMergedCityTooltip)
        {
            var statsView = _uiFactory.Create<IStatsView>(true);
            // The default chest goes in first because the view keeps it for Reset; the tooltip is
            // attached only when asked for.
            statsView.SetDefaultView(CreateDefaultChestView());
            if (withMergedCityTooltip)
            {
                statsView.SetMergedCityTooltipView(CreateMergedCityTooltipView());
            }
            return statsView;
        }

        private Assets.IContentView CreateDefaultChestView()
        {
            // The built-in icon comes from the package list, not from the chest path resolver used
            // for custom chests.
            var chestPath = Packages.PackageList.GetChestFullPath("chest_icon.object");
            return _uiFactory.Create<RemoteResourceContentView>(chestPath, true);
        }
        
        private IMergedCityTooltipView CreateMergedCityTooltipView()
        {
            var tooltipPath = _statsViewPathResolver.ResolveTooltipPath();
            return _uiFactory.Create<IMergedCityTooltipView>(tooltipPath, true);
        }
    }
}
