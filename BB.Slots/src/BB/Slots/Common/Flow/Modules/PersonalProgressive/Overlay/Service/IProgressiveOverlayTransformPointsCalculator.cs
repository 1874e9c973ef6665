/*
 * Computes, from an apparatus and progressive overlay data, a read-only list of points to
 * transform.
 */
using Monosyne;
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Data;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Service
{
	internal interface IProgressiveOverlayTransformPointsCalculator
	{
		IReadOnlyList<Point> CalculatePointsToTransform(IApparatus apparatus, ProgressiveOverlayData progressiveData);
	}
}
