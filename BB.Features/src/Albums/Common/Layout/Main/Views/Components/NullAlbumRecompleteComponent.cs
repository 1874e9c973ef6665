/*
 * Takes the root node like the other factory targets but ignores it, and Show does nothing for any
 * round.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Layout.Main.Views.Components
{
	internal class NullAlbumRecompleteComponent : IAlbumRecompleteComponent
	{
		public NullAlbumRecompleteComponent(ContainerNode a)
		{
		}

		public void Show(int round)
		{
		}
	}
}
