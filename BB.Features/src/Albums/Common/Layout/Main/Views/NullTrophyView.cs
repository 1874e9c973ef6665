/*
 * Implements ITrophyView with no effect: the root is ignored, Show and Hide do nothing, and
 * InfoClicked is never raised.
 */
using System;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Layout.Main.Views
{
	internal class NullTrophyView : ITrophyView
	{
		public event Action InfoClicked = () => { };

		public NullTrophyView(ContainerNode a)
		{
		}

		public void Show()
		{
		}

		public void Hide()
		{
		}
	}
}
