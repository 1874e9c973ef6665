/*
 * Album ids with explicit values starting at two; zero has no named member.
 */
namespace BB.Features.Albums
{
    public enum AlbumId
    {
        Holiday = 2,
        BlitzysTale = 3,
        Album4 = 4
    }
}
