using System;
using System.Collections.Generic;
using System.Linq;
using lornerex.NorvaBex.API.Interface;

namespace 돛
{
    /// <summary>
    /// Takes a driver card's recorded activities into the driver's data (as the readable import
    /// worker's DriverDataMerger does): the card is one source of the data, named by its card
    /// number; its daily activity changes become the source's activities, and the span the card
    /// records its documented period.
    /// </summary>
    internal static class DriverCardData
    {
        public static void Merge(DriverData data, global::돇.뎧 card, string fullCardNumber, DateTime lastCardDownload)
        {
            var id = new DriverDataSourceIdentification { SourceType = DriverDataSourceType.Card, SourceName = fullCardNumber };
            DriverDataSource source = data.Sources.FirstOrDefault(id.동);
            if (source == null) data.Sources.Add(source = new DriverDataSource { Identity = id.Identity, Source = id });

            var records = new List<global::돎.뎲>();
            if (card.aoo != null) records.AddRange(card.aoo.amg.als.adr);
            if (card.aop != null) records.AddRange(card.aop.anz.amz.adr);
            foreach (global::돎.뎲 record in records.Where(r => r.ado.덷()))
            {
                foreach (ActivityChangeInfo change in record.adp)
                    source.ActivitiesInternal.Dictionary[change.Time] = ToActivity(change);
            }

            DateTime begin = card.돛(), end = card.뎙();
            if (lastCardDownload > source.LastDownload) source.LastDownload = lastCardDownload;
            if (end > source.TimeEnd) source.TimeEnd = end;
            if (begin < end) source.DocumentedPeriodsInternal.Add(begin, end);
        }

        /// <summary>Activity 0 break/rest, 1 availability, 2 work, 3 driving; the card's slot, card and crew bits.</summary>
        private static DriverActivity ToActivity(ActivityChangeInfo change) => new DriverActivity(
            change.Activity switch
            {
                global::돎.뎠.돎 => DriverActivityType.Availability,
                global::돎.뎠.돛 => DriverActivityType.Work,
                global::돎.뎠.돇 => DriverActivityType.Driving,
                _ => DriverActivityType.Break,
            },
            change.SlotBit == 1 ? DriverActivitySlot.CoDriver : DriverActivitySlot.Driver,
            change.CardBit == 1 ? DriverActivityCardState.NotInserted : DriverActivityCardState.Inserted,
            change.SlotBit == 1 ? DriverActivityWorkMode.Co_Driver : change.CrewBit == 1 ? DriverActivityWorkMode.Crew : DriverActivityWorkMode.SoloDriver,
            false);
    }
}
