/*
 * Records three timestamps of a round from Time.Now; each setter overwrites its value, and a value
 * that was never set stays at default(DateTime).
 */
using System;

namespace BB.Features.HiddenObjects.Common.Models
{
    internal class LevelRoundTimeModel
    {
        public DateTime OpenTime { get; private set; }
        public DateTime StartTime { get; private set; }
        public DateTime FinishTime { get; private set; }

        public void SetOpenTime() => OpenTime = Time.Now;
        public void SetStartTime() => StartTime = Time.Now;
        public void SetFinishTime() => FinishTime = Time.Now;
    }
}
