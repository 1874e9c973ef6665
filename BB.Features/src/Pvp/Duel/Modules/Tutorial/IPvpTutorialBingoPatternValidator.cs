/*
 * Checks a tutorial card DTO against the tutorial config and returns true when its pattern is
 * valid.
 */
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Modules.Tutorial.Models;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
    internal interface IPvpTutorialBingoPatternValidator
    {
        bool IsPatternValid(PvpTutorialConfig duelConfig, PvpCardDto card);
    }
}
