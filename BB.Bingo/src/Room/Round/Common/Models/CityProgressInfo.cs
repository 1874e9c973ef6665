/*
 * Pairs a city's starting progress with its summary progress; IsAvaliable is true only when both
 * are non-null, so check it before comparing them.
 */
using BB.Features.City.Models;

namespace BB.Bingo.Room.Round.Common.Models
{
    
    public class CityProgressInfo
    {
        public CityProgressInfo(CityProgressModel startProgress, CityProgressModel summaryProgress)
        {
            CurrentProgress = startProgress;
            SummaryProgress = summaryProgress;
        }

        public CityProgressModel CurrentProgress { get;  }
        public CityProgressModel SummaryProgress { get; }

        public bool IsAvaliable => CurrentProgress != null && SummaryProgress != null;
    }
}
