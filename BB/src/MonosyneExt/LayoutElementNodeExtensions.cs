/*
 * Shows or hides a layout node and sets its element's Ignore flag to the opposite, keeping both in
 * step.
 */
using Monosyne.Layouts;
using Monosyne.Scene.V3.Layout;

namespace BB.MonosyneExt
{
	public static class LayoutElementNodeExtensions
	{
		public static void SetLayoutElementVisibility<T>(this LayoutElementNode<T> layout, bool isVisible)
			where T : LayoutElement
		{
			layout.Visible = isVisible;
			layout.LayoutElement.Ignore = !isVisible;
		}
	}
}
