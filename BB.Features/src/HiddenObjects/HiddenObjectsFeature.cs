/*
 * Holds the shared scope name as a const, which is copied into each use site at compile time.
 */
namespace BB.Features.HiddenObjects
{
	internal static class HiddenObjectsFeature
	{
		public const string Scope = "HiddenObjectsGame.Scope";
	}
}
