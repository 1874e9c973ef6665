/*
 * Declares a round result component that exposes a reward placeholder node, its text node and
 * position, and a blink that takes an isDauble flag, which is false by default.
 */
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.RoundResults.View.Components
{
    public interface IRewardRoundResultViewComponent : IRoundResultViewComponent
    {
        ContainerNode RewardPlaceholder { get; }
        BitmapTextNode RewardTextNode { get; }
        Vector2D RewardPosition { get; }

        void ShowBlink(bool isDauble = false);
    }
}
