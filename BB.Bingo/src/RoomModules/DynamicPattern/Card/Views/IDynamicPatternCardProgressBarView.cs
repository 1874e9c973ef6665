/*
 * Card progress bar given a maximum item amount and a capacity, which shows indicators by index
 * and gives each indicator's position.
 */
using BB.Assets;
using BB.Assets.Validation;
using Monosyne;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.Views
{
    internal interface IDynamicPatternCardProgressBarView : IContentView
    {
        [ContentUsage(IsEnabled = true)]
        void SetProgressBarMaxItemsAmount(int maxAmount);
        [ContentUsage(IsEnabled = true)]
        void SetProgressBarCapacity(int capacity);
        [ContentUsage(IsEnabled = true)]
        void ShowBarIndicator(int indicatorIndex);
        Vector2D GetBarIndicatorPosition(int indicatorIndex);
    }
}
