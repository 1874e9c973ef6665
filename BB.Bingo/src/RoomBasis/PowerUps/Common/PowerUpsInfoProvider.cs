/*
 * Collects the power-ups module settings from city module data and holds the converted model for
 * the rest of the code. The module counts as active once any settings have been converted. It is
 * registered under several interfaces, including the module collector and info provider ones.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using Telrania.BB.BingoClient.Ioc.Contract.Attributes;

namespace BB.Bingo.RoomBasis.PowerUps.Common
{
    [BingoService(
        registerAsSelf: true, 
        publicInterfaces: new [] { typeof(IModuleInfoProvider), typeof(IModuleCollector), typeof(IPowerUpsInfoProvider) })]
    internal class PowerUpsInfoProvider : IPowerUpsInfoProvider, IModuleCollector
    {
        private readonly IPowerUpsDataConverter _dataConverter;

        // One counter instance lives for the provider's lifetime and is never replaced by Collect.
        public PowerUpsTooltipIndicationModel TooltipIndicationModel { get; } = new PowerUpsTooltipIndicationModel();
        public PowerUpsInfoProvider(IPowerUpsDataConverter dataConverter)
        {
            _dataConverter = dataConverter;
        }

        public bool IsActive => InfoModel != null;
        public string Id => "powerups";
        public ModuleType Type => ModuleType.Basis;
        public PowerUpsInfoModel InfoModel { get; private set; }

        public CollectResult Collect(CityModuleDto data)
        {
            PowerUpsDto powerUpsDto = data.powerups;
            // An absent powerups block leaves any earlier model in place, so IsActive stays true
            // once it has been set.
            if (powerUpsDto != null)
                InfoModel = _dataConverter.ToInfoModel(powerUpsDto);

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
