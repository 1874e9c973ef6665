using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Bingo;

namespace BB.Bingo.RoomBasis.BingoCards.Common
{
    /// <summary>
    /// The cards' views are built in (their scenes name the "builtin/bingo/card" folder), so no
    /// bundle has to be downloaded for them; the bad bingo countdown and the bingo button are
    /// taken from that folder.
    /// </summary>
    internal class BingoCardsPathResolver : IBingoCardsPathResolver
    {
        private static readonly string CardFolder = typeof(BadBingoCountdownView).GetSceneAttribute().Package;

        public IReadOnlyCollection<string> GetMandatoryBundleIds() => new string[0];

        /// <summary>
        /// The room's own bingo button, the same for every card.
        /// </summary>
        public string ResolveBingoButtonPath(BingoCardModel model) => $"{CardFolder}/{ModsConstants.BingoButtonObject}";

        public string ResolveBadBingoViewPath() => typeof(BadBingoCountdownView).GetResourceMetadata().Path;
    }
}
