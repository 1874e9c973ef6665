/*
 * Holds the set id an album set page opens at, fixed at construction.
 */
namespace BB.Features.Albums.Common.Layout.Set.Controllers
{
    internal class AlbumSetPageParameters
    {
        public readonly int InitialSetId;

        public AlbumSetPageParameters(int initialSetId)
        {
            InitialSetId = initialSetId;
        }
    }
}
