/*
 * Holds the fade levels and fade durations for the tutorial overlay. Default (no light fade, 0.7
 * fade, 300 ms in and 300 ms out) applies when no theme config is found.
 */
namespace BB.Features.Coloring.Common.Tutorial.Common
{
	public class ColoringTutorialConfig
	{
		public float LightFade;
		public float Fade;

		public int FadeInDurationMs;
		public int FadeOutDurationMs;

		public ColoringTutorialConfig()
		{
		}

		public static readonly ColoringTutorialConfig Default = new ColoringTutorialConfig
		{
			LightFade = 0f,
			Fade = 0.7f,

			FadeInDurationMs = 300,
			FadeOutDurationMs = 300
		};
	}
}
