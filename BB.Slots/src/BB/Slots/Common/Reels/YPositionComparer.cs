/*
 * Orders static and animated symbol infos by ascending Y position and treats positions closer than
 * 0.00001 as equal.
 */
using System.Collections.Generic;
using BB.Features.Reels.Render;

namespace BB.Slots.Common.Reels
{
	public class YPositionComparer : IComparer<StaticSymbolInfo>, IComparer<AnimSymbolInfo>
	{
		public int Compare (AnimSymbolInfo x, AnimSymbolInfo y)
		{
			return Compare (x.Position.Y, y.Position.Y);
		}

		public int Compare (StaticSymbolInfo x, StaticSymbolInfo y)
		{
			return Compare (x.Position.Y, y.Position.Y);
		}

		private static int Compare (float x, float y)
		{
			var diff = x - y;
			if (System.Math.Abs (diff) < 0.00001f)
				return 0;

			// For example, 10 against 4 gives 1, and 4 against 10 gives -1.
			return diff > 0 ? 1 : -1;
		}
	}
}
