/*
 * Extends ModuleOptionsDto with four switches: auto bingo, late bingo, particles-only XP view and
 * power-up purchase.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class BingoCardsModuleOptionsDto : ModuleOptionsDto
    {
        public bool isAutoBingo;
        public bool isLateBingoEnabled;
        public bool isOnlyParticlesXpView;
        public bool isPowerupsPurchaseEnabled;
    }
}
