/*
 * Holds the shared constant string that names the coloring game scope.
 */
namespace BB.Features.Coloring;

internal static class ColoringFeature
{
	public const string Scope = "ColoringGame.Scope";
}
