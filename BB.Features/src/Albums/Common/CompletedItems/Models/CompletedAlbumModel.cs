/*
 * Completed-album data adding a round number and whether to display it.
 */
namespace BB.Features.Albums.Common.CompletedItems.Models
{
    public class CompletedAlbumModel : CompletedContainerModel
    {
        public bool ShowRound;
        public int Round;
    }
}
