/*
 * Evaluates quadratic and cubic Bézier curves in Bernstein form. Each sampler is a lazy iterator
 * that steps t evenly from 0 to 1 and calls the point method once per sample.
 */
using System.Collections.Generic;
using Monosyne;

namespace BB.MonosyneExt
{
	public static class BezierInterpolations
	{
		public static class Quadratic
		{
			/// <summary>
			/// At t=0 this returns p0 and at t=1 it returns p2; at t=0.5 the weights are 0.25, 0.5
			/// and 0.25.
			/// </summary>
			public static Vector2D CalculateBezierPoint(float t, Vector2D p0, Vector2D p1, Vector2D p2)
			{
				float oneMinusT = 1.0f - t;
				float tt = t * t;
				float oneMinusTOneMinusT = oneMinusT * oneMinusT;

				return p0 * oneMinusTOneMinusT + p1 * 2.0f * oneMinusT * t + p2 * tt;
			}
		
			public static IEnumerable<Vector2D> CalculateBezierCurvePoints(int segmentsCount, Vector2D p0, Vector2D p1, Vector2D p2)
			{
				var convertedCount = (float)segmentsCount;
			
				// Yields segmentsCount+1 points including both ends, e.g. 4 segments give t = 0,
				// 0.25, 0.5, 0.75, 1; with 0 segments the single t is 0/0f, which is NaN.
				for (int i = 0; i <= segmentsCount; ++i)
				{
					yield return CalculateBezierPoint(i / convertedCount, p0, p1, p2);
				}
			}
		}

		public static class Cubic
		{
			/// <summary>
			/// At t=0.5 the four weights are 0.125, 0.375, 0.375 and 0.125, which sum to 1.
			/// </summary>
			public static Vector2D CalculateBezierPoint(float t, Vector2D p0, Vector2D p1, Vector2D p2, Vector2D p3)
			{
				float oneMinusT = 1.0f - t;
				float tt = t * t;
				float oneMinusTOneMinusT = oneMinusT * oneMinusT;
				float oneMinusTOneMinusT3 = oneMinusTOneMinusT * oneMinusT;
				float tt3 = tt * t;

				return
					p0 * oneMinusTOneMinusT3 +
					p1 * 3.0f * oneMinusTOneMinusT * t +
					p2 * 3.0f * oneMinusT * tt +
					p3 * tt3;
			}

			public static IEnumerable<Vector2D> CalculateBezierCurvePoints(int segmentsCount, Vector2D p0, Vector2D p1, Vector2D p2, Vector2D p3)
			{
				var convertedCount = (float)segmentsCount;
			
				for (int i = 0; i <= segmentsCount; ++i)
				{
					yield return CalculateBezierPoint(i / convertedCount, p0, p1, p2, p3);
				}
			}
		}
	}
}
