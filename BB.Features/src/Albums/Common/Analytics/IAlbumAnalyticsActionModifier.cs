/*
 * Maps an analytics action string to a modified action string.
 */
namespace BB.Features.Albums.Common.Analytics
{
    internal interface IAlbumAnalyticsActionModifier
    {
        string Modify(string action);
    }
}
