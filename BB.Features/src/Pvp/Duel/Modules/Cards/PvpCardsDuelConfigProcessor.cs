/*
 * Turns the duel start message into card state for the cards module. Process converts each card
 * DTO into a card model, copies the three blocking settings into a blocking config model, and
 * stores both together on the cards info provider.
 */
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Cards
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class PvpCardsDuelConfigProcessor : IPvpDuelConfigProcessor
    {
        private readonly IPvpCardsModuleInfoProvider _provider;
        private readonly IPvpCardConverter _converter;

        public PvpCardsDuelConfigProcessor(IPvpCardsModuleInfoProvider provider, IPvpCardConverter converter)
        {
            _provider = provider;
            _converter = converter;
        }

        public void Process(PvpDuelStartDto dto)
        {
            var cardModels = dto.cards.SelectArraySafe(_converter.ToCardModel);

            // dto.blockingConfig must not be null, because its fields are read directly.
            var blockingConfigModel = new PvpUserBlockingConfigModel(dto.blockingConfig.badDaubsLimit,
                dto.blockingConfig.badDaubsBlockingDurationMs, dto.blockingConfig.badBingoBlockingDurationMs);

            // Each call replaces the whole CardsInfo, so the latest duel start is the one that
            // counts.
            _provider.CardsInfo = new PvpCardsInfoModel(cardModels, blockingConfigModel);
        }
    }
}
