/*
 * Loads the header module's asset bundles and then chooses which header table controller to
 * create. The bundle loader is built once in the constructor from the provider's module id and the
 * resolver's mandatory bundle ids. OnLoadAsync runs the base load and then the bundle load, unless
 * the token was cancelled in between. OnStart adds the stars header only under three conditions;
 * otherwise it adds the regular header.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Header.Common;
using BB.Commands;
using BB.Features.CollectionItemsProgression;

namespace BB.Bingo.RoomBasis.Header
{
    internal class HeaderModuleController : ModuleControllerBase
    {
        private readonly IBingoSession _bingoSession;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ILoader _moduleAssetsLoader;
        private readonly IHeaderInfoProvider _headerInfoProvider;
        private readonly ICollectionItemsProgressionSettings _collectionItemsProgressionSettings;

        public HeaderModuleController(
            IBingoSession bingoSession,
            ICreateControllerCommand createControllerCommand,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IHeaderInfoProvider infoProvider,
            IHeaderPathResolver pathResolver,
            ICollectionItemsProgressionSettings collectionItemsProgressionSettings)
        {
            _bingoSession = bingoSession;
            _createControllerCommand = createControllerCommand;
            _headerInfoProvider = infoProvider;
            _collectionItemsProgressionSettings = collectionItemsProgressionSettings;

            // The path resolver is used only here to list the mandatory bundles; it is not kept
            // after construction.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(infoProvider.Id)
                .WithMandatoryBundles(pathResolver.GetMandatoryBundleIds())
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // Cancellation during the base load skips the bundle load instead of starting it with
            // an already cancelled token.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            // The stars header needs all three conditions. Example: the city supports stars, the
            // info model's stars widget flag is false and collection items progression is
            // disabled, so the stars header is chosen. If any one of these differs, the regular
            // header is used.
            if (_bingoSession.CitySupportsStars && !_headerInfoProvider.InfoModel.IsStarsWidgetEnable && !_collectionItemsProgressionSettings.Enabled)
            {
                _createControllerCommand.CreateAndAddController<HeaderTable.RegularWithStars.RegularHeaderTableWithStarsController>(this, null, ViewContext, Canvas);
            }
            else
            {
                _createControllerCommand.CreateAndAddController<HeaderTable.Regular.RegularHeaderTableController>(this, null, ViewContext, Canvas);
            }
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
