/*
 * Tutorial daub operations on a card DTO, each returning the resulting squares as a jagged array
 * of square DTOs. Every method except ApplyOpponentDaubs also reads the tutorial config, and
 * ApplyManualDaub targets one square by its index.
 */
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Modules.Tutorial.Models;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
    internal interface IPvpTutorialDaubApplier
    {
        PvpSquareDto[][] ApplyJackInABox(PvpTutorialConfig config, PvpCardDto card);
        PvpSquareDto[][] ApplyWackAMole(PvpTutorialConfig config, PvpCardDto card);
        PvpSquareDto[][] ApplyManualDaub(PvpTutorialConfig config, PvpCardDto card, int squareIndex);
        PvpSquareDto[][] ApplyOpponentDaubs(PvpCardDto card);
    }
}
