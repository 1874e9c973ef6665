/*
 * Keeps a duel's converted cards together with the user-blocking config, and looks up a card by
 * user id.
 */
using BB.Features.Pvp.Duel.Communication.Models;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Pvp.Duel.Modules.Cards
{
    internal class PvpCardsInfoModel
    {
        public PvpCardsInfoModel(IReadOnlyList<PvpCardModel> cards, PvpUserBlockingConfigModel userBlockingConfig)
        {
            Cards = cards;
            UserBlockingConfig = userBlockingConfig;
        }

        public IReadOnlyList<PvpCardModel> Cards { get; }

        public PvpUserBlockingConfigModel UserBlockingConfig { get; }

        /// <summary>
        /// Returns the first card whose UserId matches. When none matches, it returns false and a
        /// null model.
        /// </summary>
        public bool TryGetCard(string userId, out PvpCardModel model)
        {
            model = Cards.FirstOrDefault(c => c.UserId == userId);
            return model != null;
        }
    }
}
