/*
 * Reports video opening, closing and game pausing, each with the video's URL and start time, plus
 * an attempt to report an incomplete video.
 */
using System;

namespace BB.Features.Video
{
    public interface IVideoEventReporter
    {
        void ReportVideoOpened(string url, DateTime startTime);

        void ReportVideoClosed(string url, DateTime startTime);

        void ReportGamePaused(string url, DateTime startTime);

        void TryReportIncompleteVideo();
    }
}
