/*
 * Holds the base animation duration and time scale as shared constants for reel symbol animation.
 */
using BB.Features.Reels.Symbols;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Sounds;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Tools;

namespace BB.Slots.Common.Reels
{
	public class SymbolAnimationConstants
	{
		public const float BaseDuration = 1000;
		public const float BaseTimeScale = 1f;
	}
}
