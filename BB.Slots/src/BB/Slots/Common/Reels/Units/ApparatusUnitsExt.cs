/*
 * Shorthand extension methods that fetch each kind of unit from an apparatus through its generic
 * GetUnit call, so callers need not name the interface type.
 */
namespace BB.Slots.Common.Reels.Units
{
	internal static class ApparatusUnitsExt
	{
		public static IAnimationUnit GetAnimationUnit (this IApparatus apparatus)
		{
			return apparatus.GetUnit<IAnimationUnit>();
		}

		public static IReelsUnit GetReelsUnit (this IApparatus apparatus)
		{
			return apparatus.GetUnit<IReelsUnit>();
		}

		public static ISymbolsUnit GetSymbolsUnit (this IApparatus apparatus)
		{
			return apparatus.GetUnit<ISymbolsUnit>();
		}

		public static ISceneUnit GetSceneUnit (this IApparatus apparatus)
		{
			return apparatus.GetUnit<ISceneUnit>();
		}

		public static ISpinUnit GetSpinUnit (this IApparatus apparatus)
		{
			return apparatus.GetUnit<ISpinUnit>();
		}
	}
}
