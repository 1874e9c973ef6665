/*
 * Plain data for the city preloader: skin name, video path and the list of timed steps. Each
 * step's int time is read as TimeSpan ticks of 100 nanoseconds, so 10,000,000 gives one second and
 * the largest int gives about 214.7 seconds.
 */
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.CityPreloader.Common.Models
{
    internal class CityPreloaderModel
    {
        public readonly string SkinName;
        public readonly string VideoPath;
        public IReadOnlyList<CityPreloaderTimeStepModel> TimeSteps;

        public CityPreloaderModel(string skinName, string videoPath, IReadOnlyList<CityPreloaderTimeStepModel> timeSteps)
        {
            SkinName = skinName;
            VideoPath = videoPath;
            TimeSteps = timeSteps;
        }
    }

    internal class CityPreloaderTimeStepModel
    {
        public readonly string Id;
        public readonly TimeSpan StartPlayTime;

        public CityPreloaderTimeStepModel(string id, int startPlayTicks)
        {
            Id = id;
            StartPlayTime = new TimeSpan(startPlayTicks);
        }
    }
}
