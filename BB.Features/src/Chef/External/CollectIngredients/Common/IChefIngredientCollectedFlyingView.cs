/*
 * Collected-ingredient view with fly-from-chest, amount, blink and align animations. It exposes
 * the fly delay, the fly duration and the normal and fast align durations as float milliseconds.
 */
using Monosyne;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal interface IChefIngredientCollectedFlyingView : IChefIngredientCollectedView
    {
        float FlyDelayMs { get; }
        float FlyFromChestDurationMs { get; }
        float AlignDurationMs { get; }
        float AlignFastDurationMs { get; }

        void FlyFromChest();
        void ShowAmount(long amount);
        void Blink(bool isFastMode);
        void ShowAlignAnimation();
        void ToShowState();
    }
}
