/*
 * Collects the piggy part of each city module update for the bingo room. When the piggy feature is
 * config-enabled and the payload has piggy data, it raises the raw data on the events aggregator,
 * rebuilds BingoInfo through the converter and adds the credits to the service's running
 * CreditsDelta. The controller and the round summary factory read BingoInfo afterwards, so they
 * see the latest collected update, or the disabled default before the first one.
 */
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Piggy.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Piggy;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;
using Core.Events;

namespace BB.Bingo.RoomModules.Piggy.Common
{
    internal class PiggyModuleInfoProvider : IPiggyModuleInfoProvider, IModuleCollector
    {
        private readonly IPiggyService _piggyService;
        private readonly PiggyEventsAggregator _eventsAggregator;
        private readonly PiggyBingoInfoConverter _converter;

        public PiggyModuleInfoProvider(IPiggyService piggyService,
            PiggyEventsAggregator eventsAggregator,
            PiggyBingoInfoConverter converter)
        {
            _piggyService = piggyService;
            _eventsAggregator = eventsAggregator;
            _converter = converter;
            // The default keeps IsEnabled false and LossCardsCount zero, so no piggy round summary
            // state is created before real data arrives.
            BingoInfo = new PiggyBingoInfo
            {
                IsEnabled = false,
                IsMaxedOut = false,
                PrsTier = default,
            };
        }

        public bool IsActive => _piggyService.IsConfigEnabled;


        public string Id => "piggy";
        public ModuleType Type => ModuleType.PlugIn;
        public PiggyBingoInfo BingoInfo { get; private set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            if (_piggyService.IsConfigEnabled && modulesDto.piggy != null)
            {
                _eventsAggregator.NewDataReceived.Raise(modulesDto.piggy);
                BingoInfo = _converter.Convert(modulesDto);
                // Credits accumulate rather than replace. For example, updates adding 1.5 and then
                // 2 raise CreditsDelta by 3.5 in total.
                _piggyService.CreditsDelta += BingoInfo.CreditsAdded;
            }

            // IsActive is reported from config even when the payload had no piggy data.
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
