/*
 * A level up popup yielding LevelUpPopupResult and implementing ICancallable. Setters supply
 * level, coins, credits, powerups, status points, chef ingredients and share button visibility.
 */
using BB.Assets;
using BB.Controllers;

namespace BB.Features.LevelUp.Views
{
    internal interface IOldLevelUpPopup : IContentViewWithResult<LevelUpPopupResult>, ICancallable
    {
        void SetLevel(long value);
        void SetCoins(long value);
        void SetCredits(long value);
        void SetPowerups(long value);
        void SetStatusPoints(long value);
        void SetChefIngredients(long value);
        void SetShareButtonVisible(bool value);
    }
}
