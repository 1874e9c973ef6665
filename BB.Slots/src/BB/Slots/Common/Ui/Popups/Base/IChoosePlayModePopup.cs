/*
 * Popup that yields a string result and also implements ICancallable. Three methods configure it:
 * bets keyed by play mode string, a progressive level, and a PromotionType with a promotion mode
 * string.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Slots.Common.Data;
using ContentSystem.Scenes;

namespace BB.Slots.Common.Ui.Popups.Base
{
    internal interface IChoosePlayModePopup : IContentViewWithResult<string>, ICancallable
    {
        /// <summary>
        /// Bet values are ints keyed by play mode name.
        /// </summary>
        void WithPlayModeBets(IReadOnlyDictionary<string, int> betsByModes);
        void WithProgressiveLevel(int level);
        void WithPromotion(PromotionType promoType, string promoMode);
    }
}
