/*
 * Creates the views for the stats display on mobile. CreateStatsView returns a stats view whose
 * default chest icon is loaded from a fixed package path. CreateCustomChestViewAsync gives a chest
 * view only while the Bff module is active. In that case it resolves the icon path from the
 * selected bundle's chest skin file and level and downloads it as a remote resource with default
 * settings and the caller's token. Otherwise it returns an empty result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Stats.StatsTable.Views;
using BB.Bingo.RoomModules.TreasureChests.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using Core;
using Packages;

namespace BB.Bingo.RoomBasis.Stats.Common
{
    class StatsViewsFactoryMobile : IStatsViewsFactory
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUiFactory _uiFactory;
        private readonly ITreasureChestsPathResolver _treasureChestsPathResolver;

        public StatsViewsFactoryMobile(
            IBffModuleInfoProvider bffModuleInfoProvider,
            ICreateResourceCommand createResourceCommand,
            IUiFactory uiFactory,
            ITreasureChestsPathResolver treasureChestsPathResolver
        )
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _createResourceCommand = createResourceCommand;
            _uiFactory = uiFactory;
            _treasureChestsPathResolver = treasureChestsPathResolver;
        }

        public async Task<IOperationResult<IContentView>> CreateCustomChestViewAsync(CancellationToken token)
        {
            if (_bffModuleInfoProvider.IsActive)
            {
                // The chest comes from the bundle selected at the time of the call, so the result
                // follows whatever selection the provider holds then.
                var model = _bffModuleInfoProvider.SelectedBundle.Chest;
                var resourcePath = _treasureChestsPathResolver.ResolveChestIconPath(
                    model.SkinGraphicFile,
                    model.Level);
                return await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(resourcePath,
                    DownloadSettings.Default, token);
            }

            return new OperationResult<IContentView>();
        }

        public IStatsView CreateStatsView()
        {
            // The default chest view is set when the view is created, so a view exists even if no
            // custom chest is ever loaded.
            var statsView = _uiFactory.Create<IStatsView>(true);
            statsView.SetDefaultView(CreateDefaultChestView());

            return statsView;
        }
        
        private IContentView CreateDefaultChestView()
        {
            var path = PackageList.GetChestFullPath("chest_icon.object");
            return _uiFactory.Create<RemoteResourceContentView>(path, true);
        }
    }
}
