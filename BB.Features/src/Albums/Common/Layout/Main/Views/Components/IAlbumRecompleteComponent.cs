/*
 * Component that shows the recomplete indication for a given round number.
 */
namespace BB.Features.Albums.Common.Layout.Main.Views.Components
{
    internal interface IAlbumRecompleteComponent
    {
        void Show(int round);
    }
}
