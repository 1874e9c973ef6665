/*
 * Base class for apparatus units that gives subclasses the reel array and frame pulse passed in at
 * construction.
 */
using Monosyne;

namespace BB.Slots.Common.Reels.Units
{
	public abstract class ApparatusUnitBase
	{
		protected readonly ApparatusReel[] Reels;
		protected readonly IFramePulse FramePulse;

		protected ApparatusUnitBase (ApparatusReel[] reels, IFramePulse framePulse)
		{
			Reels = reels;
			FramePulse = framePulse;
		}
	}
}
