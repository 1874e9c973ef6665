/*
 * Collects the mobile layout module for a bingo room. Whether the module is active is fixed at
 * construction from the device layout check. Collect refreshes InfoModel through the injected
 * converter whenever the city data carries a round mobile layout. InfoModel stays null until such
 * a call.
 */
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.PreviewCards.Common.Models;
using BB.Device;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.PreviewCards.Common
{
    internal class PreviewCardsInfoProvider : IPreviewCardsInfoProvider, IModuleInfoProvider, IModuleCollector
    {
        private readonly IPreviewCardsDataConverter _previewCardsDataConverter;

        public PreviewCardsInfoProvider(IPreviewCardsDataConverter previewCardsDataConverter, IDeviceInfo deviceInfo)
        {
            _previewCardsDataConverter = previewCardsDataConverter;

            // Read once here, so this value does not change for the provider's lifetime.
            IsActive = deviceInfo.IsMobileLayout();
        }

        public bool IsActive { get; }
        
        public string Id => "mobile_layout";
        
        public ModuleType Type => ModuleType.Basis;
        
        public PreviewCardsInfoModel InfoModel { get; private set; }
        
        public CollectResult Collect(CityModuleDto data)
        {
            // With no layout, the previous InfoModel is kept and the module is still reported.
            if (data.round_mobile_layout is { } model)
            {
                InfoModel = _previewCardsDataConverter.ConvertToInfoModel(model);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
