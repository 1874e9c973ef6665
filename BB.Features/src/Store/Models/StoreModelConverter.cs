/*
 * Builds a StoreModel from the check-update response. Each tile line becomes a StoreTabModel. A
 * line that fails (no convertible tiles, or an expired timed indication) is reported and kept as
 * an invalid tab model, not dropped. A broken preloader or info popup feature is only logged and
 * left null, and other optional blocks missing from the response fall back to Empty models or
 * defaults. After the tabs are built, each supportable tab type absent from the result is
 * reported.
 */
using System.Linq;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.LootInformation.Dtos;
using BB.Features.LootInformation.Models;
using BB.Features.Store.Common;
using BB.Features.Store.Communication.Dtos;
using BB.Features.Store.ErrorHandling;
using BB.Features.UiActions.Dtos;
using BB.Logging;
using BB.Utils;

namespace BB.Features.Store.Models
{
    internal class StoreModelConverter : IStoreModelConverter
    {
        public StoreModelConverter(
            ITileModelConverter tileModelConverter,
            IFeatureFactory featureFactory,
            IErrorHandler errorHandler,
            IUiActionDtoConverter actionDtoConverter,
            IStoreIndicationsModelConverter storeIndicationsModelConverter,
            ITitleIndicatorModelConverter titleIndicatorModelConverter)
        {
            _tileModelConverter = tileModelConverter;
            _featureFactory = featureFactory;
            _errorHandler = errorHandler;
            _actionDtoConverter = actionDtoConverter;
            _storeIndicationsModelConverter = storeIndicationsModelConverter;
            _titleIndicatorModelConverter = titleIndicatorModelConverter;
        }

        public StoreModel Convert(StoreCheckUpdateResponseDto responseDto)
        {
            // CreateTabModel runs on every tile line here, so all per-line error reports come
            // before the missing-tab check.
            var tabModels = responseDto.tile_lines.SelectArray(CreateTabModel);
            LogErrorIfTabIAbsent(tabModels);
            
            FeatureModel preloaderFeature = null;
            // Only FeaturedSystemException is caught. On that failure the store still loads, with
            // HasPreloader false.
            if (responseDto.preloader != null)
            {
                try
                {
                    preloaderFeature = _featureFactory.Create(responseDto.preloader);
                }
                catch (FeaturedSystemException e)
                {
                    Log.Error(LogCategory.ClientServerContracts,
                        $"Received broken store preloader feature. Preloader feature: {responseDto.preloader}.", e);
                }
            }

            // A missing prs_info or status_boost block becomes the shared Empty model instead of
            // null.
            var prsInfo = responseDto.store.prs_info != null
                ? responseDto.store.prs_info.ToModel()
                : PrsInfoModel.Empty;

            var statusBoost = responseDto.store.status_boost != null
                ? responseDto.store.status_boost.ToModel()
                : StatusBoostModel.Empty;

            return new StoreModel(responseDto.store.sessionUUID, tabModels, preloaderFeature, prsInfo, statusBoost);
        }

        private StoreTabModel CreateTabModel(TileLineDto tileLine)
        {
            // Tiles that fail conversion are dropped, but survivors keep their original index as
            // PositionInTileLine. For example, if the second of three tiles fails, the two kept
            // tiles have positions 0 and 2.
            var tiles = tileLine
                .tiles
                .SelectArray((dto, index) => TryCreateTileModel(dto, index, out var tileModel) ? tileModel : null)
                .Where(tile => tile != null)
                .ToArray();

            var type = (StoreTab) tileLine.type;
            // A line that sent no tiles, or whose tiles all failed, is reported as error 100701
            // with the tab's context. It then becomes an invalid tab of the same type.
            if (tiles.IsNullOrEmpty())
            {
                _errorHandler.Handle(new ReportableError(
                        errorCode: 100701,
                        message: "The store doesn't have any tiles."
                    )
                    .WithErrorContext(new TabStoreErrorContext(type, tileLine.context)));

                return StoreTabModel.CreateInvalidTabModel(type);
            }

            // discount_indication takes precedence over sale. With neither present, Empty is used,
            // which is always valid.
            var indicationModel = IndicationsModel.Empty;
            if (tileLine.discount_indication != null)
            {
                indicationModel = _storeIndicationsModelConverter.Convert(tileLine.discount_indication);
            }
            else if (tileLine.sale != null)
            {
                indicationModel = tileLine.sale.ToModel();
            }

            // Only a timed indication whose end already passed fails here. For example, show_timer
            // true with an end time earlier than Time.Now gives IsValid false, and the whole tab
            // is reported as error 100705 and marked invalid.
            if (indicationModel.IsValid == false)
            {
                _errorHandler.Handle(new ReportableError(
                        errorCode: 100705,
                        message: "Indication is invalid."
                    )
                    .WithErrorContext(new TabStoreErrorContext(type, tileLine.context)));
                return StoreTabModel.CreateInvalidTabModel(type);
            }

            // Without prs_indicator the tab gets Empty, whose IsActive is false.
            var prsIndicatorModel = tileLine.prs_indicator != null
                ? tileLine.prs_indicator.ToModel()
                : TabPrsIndicatorModel.Empty;

            StoreLootInfoModel storeLootInfoModel;
            if (tileLine.info_popup_data != null)
            {
                // Like the preloader, a broken popup is only logged; the tab opens without it.
                try
                {
                    RenderingModel popupFeature = _featureFactory.CreateRenderingModel(tileLine.info_popup_data.popup);
                    var lootInfoTooltipDto = tileLine.info_popup_data.loot_tooltip_info;
                    // The tooltip is optional. Popup data without loot_tooltip_info still produces
                    // a StoreLootInfoModel, with a null tooltip.
                    LootInfoTooltipModel lootInfoTooltipModel = lootInfoTooltipDto == null ? null : lootInfoTooltipDto.ToModel();
                    storeLootInfoModel = new StoreLootInfoModel(popupFeature, lootInfoTooltipModel);
                }
                catch (FeaturedSystemException e)
                {
                    Log.Error(LogCategory.ClientServerContracts,
                        $"Received broken store info popup feature. Popup feature: {tileLine.info_popup_data.popup}.", e);
                    storeLootInfoModel = null;
                }
            }
            else
            {
                storeLootInfoModel = null;
            }

            // If the sticky tile fails TryConvert, the tab silently has no sticky tile, and unlike
            // regular tiles the sticky tile never gets a PositionInTileLine. Missing
            // showing_strategies falls back to StoreHelper's badge-then-idle sequence for both
            // initial and switching. A missing title_indicator leaves TitleIndicator null, which
            // makes NeedShowTitleExtraPercent false.
            return StoreTabModel.CreateValidTabModel(
                context: tileLine.context,
                type: type,
                pointer: tileLine.pointer,
                tiles: tiles,
                prsIndicatorModel: prsIndicatorModel,
                indicationsModel: indicationModel,
                storeLootInfoModel: storeLootInfoModel,
                stickyTileModel: tileLine.sticky_tile != null
                    ? _tileModelConverter.TryConvert(tileLine.sticky_tile, out var tileModel) ? tileModel : null
                    : null,
                couponUuid: tileLine.coupon_uuid,
                showingStrategiesModel: tileLine.showing_strategies != null
                    ? new ShowingStrategiesModel(
                        _actionDtoConverter.Convert(tileLine.showing_strategies.initial),
                        _actionDtoConverter.Convert(tileLine.showing_strategies.switching)
                    )
                    : StoreHelper.DefaultTilesShowingStrategiesModel(), 
                titleIndicatorModel: tileLine.title_indicator != null
                    ? _titleIndicatorModelConverter.Convert(tileLine.title_indicator)
                    : null);
        }

        /// <summary>
        /// Sets PositionInTileLine only on success, to the tile's index in the DTO array before
        /// filtering.
        /// </summary>
        private bool TryCreateTileModel(TileDto dto, int positionInTileLine, out TileModel tileModel)
        {
            if (_tileModelConverter.TryConvert(dto, out tileModel))
            {
                tileModel.PositionInTileLine = positionInTileLine;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises one error 100703 for each supportable tab missing from the list. Every report
        /// carries the serialized context map of the tabs that are present, rebuilt for each
        /// missing tab.
        /// </summary>
        private void LogErrorIfTabIAbsent(StoreTabModel[] storeTabModels)
        {
            foreach (StoreTab tab in StoreHelper.SupportableStoreTabs)
            {
                // Invalid tab models count as present, since only Type is compared.
                var isExist = storeTabModels.FirstOrDefault(tabModel => tabModel.Type == tab) != null;
                if (isExist == false)
                {
                    _errorHandler.Handle(new ReportableError(
                            errorCode: 100703,
                            message: $"The store doesn't have a tileline. Tab type: {tab}"
                        )
                        .WithErrorContext(new StoreErrorContext(StoreHelper.GetStoreContext(storeTabModels).ToJsonStringValue())));
                }
            }
        }
        
        private static readonly XLog.Logger Log = StoreFeature.GetLogger("StoreModelConverter");

        private readonly ITileModelConverter _tileModelConverter;
        private readonly IFeatureFactory _featureFactory;
        private readonly IErrorHandler _errorHandler;
        private readonly IUiActionDtoConverter _actionDtoConverter;
        private readonly IStoreIndicationsModelConverter _storeIndicationsModelConverter;
        private readonly ITitleIndicatorModelConverter _titleIndicatorModelConverter;
    }
}
