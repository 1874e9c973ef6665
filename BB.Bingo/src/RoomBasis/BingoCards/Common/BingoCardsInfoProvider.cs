using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.BingoCards.Common
{
    /// <summary>
    /// The cards' room settings from the game options' bingoCards block; daub XP and instant daub
    /// reporting are set by the cards module as room updates arrive.
    /// </summary>
    internal class BingoCardsInfoProvider : IBingoCardsInfoProvider, IModuleCollector
    {
        public bool IsActive { get; private set; }
        public string Id => "bingoCards";
        public ModuleType Type => ModuleType.Basis;

        public bool IsAutoBingo { get; private set; }
        public bool IsOnlyParticlesXpView { get; private set; }
        public bool IsLateBingoEnabled { get; private set; }
        public bool IsPowerUpsPurchaseEnabled { get; private set; }
        public bool ShouldReportValidDaubToServerInstantly { get; set; }
        public int DaubXp { get; set; }

        public CollectResult Collect(CityModuleDto data)
        {
            // Without the block the previous values are kept, as the pre-game rack does.
            var options = data.game_options?.bingoCards;
            if (options != null)
            {
                IsActive = options.isActive;
                IsAutoBingo = options.isAutoBingo;
                IsOnlyParticlesXpView = options.isOnlyParticlesXpView;
                IsLateBingoEnabled = options.isLateBingoEnabled;
                IsPowerUpsPurchaseEnabled = options.isPowerupsPurchaseEnabled;
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
