/*
 * Per-module room options. Bingo cards get their own BingoCardsModuleOptionsDto, while each of the
 * other nine modules shares ModuleOptionsDto, so their options have one common shape.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class GameOptionsDto
    {
        public BingoCardsModuleOptionsDto bingoCards;

        public ModuleOptionsDto preGameRack;

        public ModuleOptionsDto roundMiniGames;

        public ModuleOptionsDto roundSummary;

        public ModuleOptionsDto chat;

        public ModuleOptionsDto chef;

        public ModuleOptionsDto disconnectIndicator;

        public ModuleOptionsDto roundAnnounces;

        public ModuleOptionsDto roundEvents;

        public ModuleOptionsDto ixtalor;
    }
}
