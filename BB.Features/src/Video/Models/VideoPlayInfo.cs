/*
 * Immutable record of one video playback: its URL, index, start date and paused count, all
 * readonly and set once by the constructor, whose parameters default to null or zero.
 */
using System;

namespace BB.Features.Video.Models
{
    public class VideoPlayInfo
    {
        public readonly string Url;
        public readonly int Index;
        public readonly long StartDate;
        public readonly int PausedCount;

        public VideoPlayInfo(string url = null, int index = 0, long startDate = 0, int pausedCount = 0)
        {
            Url = url;
            Index = index;
            StartDate = startDate;
            PausedCount = pausedCount;
        }
    }
}
