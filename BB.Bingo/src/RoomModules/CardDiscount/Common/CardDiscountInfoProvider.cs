/*
 * Keeps the room's current card discount state, refreshed either through module collection
 * (Collect) or by a direct DTO update (UpdateInfoModel). Both paths run the DTO through
 * ICardDiscountDataConverter and then rebuild ModeDiscounts, a per-mode summary of the widget
 * settings. Readers reach the widget through BffWidgetModel, which stays null until a model with
 * widget data is stored.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Models;
using BB.Bingo.RoomModules.CardDiscount.Common.Models;
using BB.Utils;
using Monosyne;
using XLog;
using LogCategory = BB.Logging.LogCategory;

namespace BB.Bingo.RoomModules.CardDiscount.Common
{
    internal class CardDiscountInfoProvider : ICardDiscountInfoProvider, IModuleCollector
    {
        private readonly ICardDiscountDataConverter _cardDiscountDataConverter;
        
        /// <summary>
        /// True once any model is stored, even the Empty one that carries no widget.
        /// </summary>
        public bool IsActive => InfoModel != null;
        public string Id => "card_discount";
        public ModuleType Type => ModuleType.PlugIn;
        public CardDiscountInfoModel InfoModel { get; private set; }
        
        public ModeDiscountModel[] ModeDiscounts { get; private set; }
        public CardDiscountBffWidgetModel BffWidgetModel => IsWidgetModelAvailable ? InfoModel.BffWidgetModel : null;
        public bool IsWidgetModelAvailable => InfoModel?.IsWidgetModelAvailable ?? false;

        public CardDiscountInfoProvider(ICardDiscountDataConverter cardDiscountDataConverter)
        {
            _cardDiscountDataConverter = cardDiscountDataConverter;
        }

        public void UpdateInfoModel(CardDiscountDto cardDiscountDto)
        {
            InfoModel = _cardDiscountDataConverter.ToCardDiscountInfoModel(cardDiscountDto);
            UpdateModeDiscounts();
        }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            InfoModel = _cardDiscountDataConverter.ToCardDiscountInfoModel(modulesDto.card_discount);
            UpdateModeDiscounts();
            // The source is the card_discount entry of the city modules DTO, and the result
            // reports activity by the same rule as IsActive.
            return new CollectResult(Id, Type, IsActive);
        }

        private void UpdateModeDiscounts()
        {
            // When the new model has no widget data, ModeDiscounts keeps its previous array, which
            // is null before any widget model has arrived.
            if (IsWidgetModelAvailable)
            {
                ModeDiscounts = GetModeDiscounts();
            }
        }
        
        private ModeDiscountModel[] GetModeDiscounts()
        {
            // Builds one entry per mode, at the same index as in ModeBadgeSettingsModels.
            return BffWidgetModel.ModeBadgeSettingsModels.SelectArray(r => 
                new ModeDiscountModel(r.ModeBoostActive, r.ModeWidgetPercent));
        }
    }
}
