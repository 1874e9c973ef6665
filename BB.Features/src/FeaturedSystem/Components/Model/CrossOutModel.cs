/*
 * Immutable cross-out style: a strategy, a color and a line thickness.
 */
using Monosyne;

namespace BB.Features.FeaturedSystem.Components.Model
{
    public class CrossOutModel
    {
        /// <summary>
        /// Empty has strategy None, which makes the text binder skip decoration.
        /// </summary>
        public static readonly CrossOutModel Empty = new CrossOutModel(CrossOutStrategyType.None, Color.Transparent, 0);
        /// <summary>
        /// Default is the fallback when the DTO color or thickness fails to parse.
        /// </summary>
        public static readonly CrossOutModel Default = new CrossOutModel(CrossOutStrategyType.Horizontal, Color.Red,
            1.95f);

        public readonly CrossOutStrategyType Strategy;
        public readonly Color Color;
        public readonly float Thickness;

        public CrossOutModel(CrossOutStrategyType strategy, Color color, float thickness)
        {
            Strategy = strategy;
            Color = color;
            Thickness = thickness;
        }
    }
}
