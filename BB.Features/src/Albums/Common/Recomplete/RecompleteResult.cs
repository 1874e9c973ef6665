/*
 * Outcome of the recomplete flow: Success, Fail or CloseAlbum.
 */
namespace BB.Features.Albums.Common.Recomplete
{
    internal enum RecompleteResult
    {
        Success,
        Fail,
        CloseAlbum
    }
}
