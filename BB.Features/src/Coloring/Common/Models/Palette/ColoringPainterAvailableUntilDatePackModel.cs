/*
 * Pack subtype that adds an availability window: a key, an optional end date, a duration and a
 * feature model. AvailableUntilDate and DurationTime are stored independently, and nothing here
 * derives one from the other or compares either with the current time.
 */
using System;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Coloring.Common.Models.Palette
{
    internal class ColoringPainterAvailableUntilDatePackModel : ColoringPainterPackModelBase
    {
        public readonly string PackKey;
        public readonly DateTime? AvailableUntilDate;
        public readonly TimeSpan DurationTime;
        public readonly FeatureModel Feature;

        public ColoringPainterAvailableUntilDatePackModel(int id, string name, int columnsCount, ColoringPainterModelBase[] painters, string packKey, DateTime? availableUntilDate, TimeSpan durationTime, FeatureModel feature) : base(id, name, columnsCount, painters)
        {
            PackKey = packKey;
            AvailableUntilDate = availableUntilDate;
            DurationTime = durationTime;
            Feature = feature;
        }
    }
}
