/*
 * Derives locked node names by appending "_locked" to the default static and animated instance
 * names, so a default name "X" becomes "X_locked".
 */
namespace BB.Slots.Common.Reels.LockedSymbols
{
	internal class LockedSymbolNameConvention : DefaultSymbolNameConvention
	{
		public override string GetStaticInstanceName(string modelInstanceName)
		{
			return base.GetStaticInstanceName(modelInstanceName) + "_locked";
		}

		public override string GetAnimatedInstanceName(string modelInstanceName)
		{
			return base.GetAnimatedInstanceName(modelInstanceName) + "_locked";
		}
	}
}
