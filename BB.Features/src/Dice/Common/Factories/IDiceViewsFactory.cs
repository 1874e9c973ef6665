/*
 * Declares synchronous creation of sized reward views for points, rolls and the double-dice boost.
 * Only the boost view takes no theme.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Dice.Common.Factories
{
	public interface IDiceViewsFactory
    {
        IContentView CreatePointsRewardView(string themeName, Size size);

        IContentView CreateRollRewardView(string themeName, Size size);

        IContentView CreateDoubleDiceBoostView(Size size);
    }
}
