/*
 * One selector timing variant: the last tile's highlight time and the per-step exponent factor.
 */
namespace BB.Bingo.RoomModules.Pyramid.MiniGame.SelectorAnimations.Models
{
    public class PyramidSelectorAnimationStrategyConfigModel
    {
        public int finalTileHighlightTimeMs;
        public double highlightDecreasingCoefficient;
    }
}
