/*
 * Derives the badge asset path by appending a suffix; "a/b" becomes "a/b_facelift/scene.object".
 */
namespace BB.App.Facelift.UserInterface.Widgets.Decorations.Common
{
	public class WidgetDecorationsFaceliftPathResolver : IWidgetDecorationsFaceliftPathResolver
	{
		public string GetBadgePath(string path) =>
			$"{path}_facelift/scene.object";
	}
}
