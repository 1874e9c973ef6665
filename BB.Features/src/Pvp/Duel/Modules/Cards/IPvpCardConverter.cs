/*
 * Converts card transfer objects into models: a full card becomes a PvpCardModel and a card update
 * becomes a PvpUpdatedCardModel.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards
{
    using BB.Features.Pvp.Duel.Communication.Dtos;
    using BB.Features.Pvp.Duel.Communication.Models;

    internal interface IPvpCardConverter
    {
        PvpCardModel ToCardModel(PvpCardDto card);

        PvpUpdatedCardModel ToUpdatedCardModel(PvpUpdatedCardDto dto);
    }
}
