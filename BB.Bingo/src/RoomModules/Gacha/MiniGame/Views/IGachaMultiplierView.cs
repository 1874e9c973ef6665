/*
 * Multiplier content view that shows an amount and can be hidden or switched to a fly state.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.Gacha.MiniGame.Views
{
    public interface IGachaMultiplierView: IContentView
    {
        void SetAmount(int amount);
        void Hide();
        void ToFlyState();
    }
}
