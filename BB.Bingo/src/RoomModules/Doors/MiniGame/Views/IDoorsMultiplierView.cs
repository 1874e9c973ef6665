/*
 * Multiplier view set up with a value and a promo flag, then switched to a shown state or to a
 * flying state given a number.
 */
using BB.Assets;
using BB.Assets.Validation;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    public interface IDoorsMultiplierView : IContentView
    {
        [ContentUsage(IsEnabled = true)]
        void Init(int value, bool isPromoActive);
        
        [ContentUsage(IsEnabled = true)]
        void SetShowState();

        [ContentUsage(IsEnabled = true)]
        void SetFlyingState(int number);
    }
}
