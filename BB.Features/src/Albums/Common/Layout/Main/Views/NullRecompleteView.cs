/*
 * Implements IRecompleteView with no effect: the root node is ignored, Show and Hide do nothing,
 * and Clicked is never raised.
 */
using System;
using BB.Features.Views;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Layout.Main.Views
{
	internal class NullRecompleteView : IRecompleteView
	{
		public event Action Clicked = () => { };
		public NullRecompleteView(ContainerNode a)
		{
		}

		public void Show(AppearanceEffect effect)
		{
		}

		public void Hide()
		{
		}
	}
}
