/*
 * At duel start, converts the cards in the start DTO and builds the blocking config from its limit
 * and durations. It then stores both on the cards info provider, where the bad-daub processor
 * reads them.
 */
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Cards
{
    internal class PvpCardsModuleConfigProcessor : IPvpModuleConfigProcessor
    {
        private readonly IPvpCardsModuleInfoProvider _provider;
        private readonly IPvpCardConverter _converter;

        public PvpCardsModuleConfigProcessor(IPvpCardsModuleInfoProvider provider, IPvpCardConverter converter)
        {
            _provider = provider;
            _converter = converter;
        }

        public void Process(PvpDuelStartDto dto)
        {
            var cards = dto.cards.SelectArraySafe(_converter.ToCardModel);
            var userBlockingConfig = new PvpUserBlockingConfigModel(dto.blockingConfig.badDaubsLimit, dto.blockingConfig.badDaubsBlockingDurationMs, dto.blockingConfig.badBingoBlockingDurationMs);
            // Assigning a new model also replaces the blocking config, so the bad-daub count
            // starts again from zero for each processed start DTO.
            _provider.Cards = new PvpCardsInfoModel(cards, userBlockingConfig);
        }
    }
}
