/*
 * Describes one animation request for a reel and row. A null name lets AnimationUnit derive the
 * name from the Animate flag.
 */
namespace BB.Slots.Common.Reels
{
	public struct SymbolAnimationInfo
	{
		public readonly int Reel;
		public readonly int Row;
		public readonly bool Animate;
		public readonly string AnimationName;
		public readonly bool Keep;

		public SymbolAnimationInfo (int reel, int row, bool animate, bool keep = false, string animationName = null)
		{
			Reel = reel;
			Row = row;
			Animate = animate;
			AnimationName = animationName;
			Keep = keep;
		}
	}
}
