using Monosyne;

namespace BB.Features.FeaturedSystem.Modules.DynamicText.Models
{
	/// <summary>
	/// Cross-out settings for dynamic text: strategy, color and line thickness, fixed at
	/// construction.
	/// </summary>
	public class CrossOutModel
	{
		public CrossOutModel(CrossOutStrategyType strategy, Color color, float thickness)
		{
			Strategy = strategy;
			Color = color;
			Thickness = thickness;
		}

		public static readonly CrossOutModel Empty = new CrossOutModel(CrossOutStrategyType.None, Color.Transparent, 0.0f);
		public static readonly CrossOutModel Default = new CrossOutModel(CrossOutStrategyType.Horizontal, Color.Red, 1.95f);

		public readonly CrossOutStrategyType Strategy;
		public readonly Color Color;
		public readonly float Thickness;
	}
}
