/*
 * PvP impression kinds numbered from 1, so the default 0 has no name.
 */
namespace BB.Features.Pvp.Core.Communication.Dtos.Impressions
{
    internal enum PvpImpressions
    {
        InitialPopupsShown = 1
    }
}
