/*
 * Impressions passed to SendImpressionAsync, with implicit values, so reordering the members
 * renumbers them.
 */
using System;

namespace BB.Features.PickPack.Communication.Dtos.Impressions
{
    [Serializable]
    public enum PickPackImpressions
    {
        InitialPopupsShown,
        AlbumOpened
    }
}
