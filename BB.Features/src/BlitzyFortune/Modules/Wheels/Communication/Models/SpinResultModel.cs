/*
 * Carries a spin outcome. The won-wedge array reference is read-only, while the black-white
 * combination is a plain public field that callers can reassign.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
	internal class SpinResultModel
	{
		public readonly WonWedgeModel[] WonWedges;
		public BlackwhiteWonWedgesCombination BlackwhiteWonWedgesCombination;

		public SpinResultModel(WonWedgeModel[] wonWedges,
			BlackwhiteWonWedgesCombination blackwhiteWonWedgesCombination)
		{
			WonWedges = wonWedges;
			BlackwhiteWonWedgesCombination = blackwhiteWonWedgesCombination;
		}
	}
}
