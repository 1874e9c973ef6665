/*
 * Returns string paths for the card bar, the round side bar, the fly item, the config, the bingo
 * animation, and the normal and fast variants of the progress and daub action views.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common
{
	internal interface IDaubAndFillPathResolver
	{
		string ResolveCardBarViewPath();
		string ResolveRoundSideBarViewPath();
		string ResolveRoundFlyItemViewPath();
		string ResolveConfigPath();
		string ResolveProgressActionViewPath();
		string ResolveDaubActionViewPath();
		string ResolveBingoAnimationViewPath();
		string ResolveFastProgressActionViewPath();
		string ResolveFastDaubActionViewPath();
	}
}
