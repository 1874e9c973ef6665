/*
 * Adds a child to a linear layout with a draw order one below the current minimum, e.g. minimum 3
 * gives 2.
 */
using Monosyne.Layouts;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.MonosyneExt
{
	public static class LinearLayoutGroupNodeExtensions
	{
		public static void AddLayoutElementAsFirst<T>(this LinearLayoutGroupNode layout, T child)
			where T : AbstractNode, ILayoutElementHolder
		{
			child.DrawOrder = layout.GetMinChildDrawOrder() - 1;
			layout.AddLayoutElementAsChild(child);
		}
	}
}
