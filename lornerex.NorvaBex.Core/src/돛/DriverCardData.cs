using System;
using System.Collections.Generic;
using System.Linq;
using lornerex.NorvaBex.API.Interface;

namespace 돛
{
    /// <summary>
    /// Takes a driver card's records into the driver's data (as the readable import worker's
    /// DriverDataMerger does): the card is one source of the data, named by its card number; its
    /// daily activity changes become the source's activities, its places, specific conditions,
    /// events and vehicles used the source's, and the span the card records its documented period.
    /// </summary>
    internal static class DriverCardData
    {
        public static void Merge(DriverData data, global::돇.DriverCard card, string fullCardNumber, DateTime lastCardDownload)
        {
            var id = new DriverDataSourceIdentification { SourceType = DriverDataSourceType.Card, SourceName = fullCardNumber };
            DriverDataSource source = data.Sources.FirstOrDefault(id.Matches);
            if (source == null) data.Sources.Add(source = new DriverDataSource { Identity = id.Identity, Source = id });

            var records = new List<global::돎.CardActivityDailyRecord>();
            if (card.aoo != null) records.AddRange(card.aoo.amg.als.adr);
            if (card.aop != null) records.AddRange(card.aop.anz.amz.adr);
            foreach (global::돎.CardActivityDailyRecord record in records.Where(r => r.ado.덷()))
            {
                foreach (ActivityChangeInfo change in record.adp)
                    source.ActivitiesInternal.Dictionary[change.Time] = ToActivity(change);
            }
            if (card.aoo != null) Merge(source, NationAndRegionSource.Card, card.aoo.ami.apk.ags, card.aoo.aml.apn.aib, card.aoo.ame.apg.afj, card.aoo.amh.apj.agk);
            if (card.aop != null) Merge(source, NationAndRegionSource.Card2C, card.aop.aob.anb.ags, card.aop.aoe.ane.ahe, card.aop.anx.amx.afj, card.aop.aoa.ana.agk);

            DateTime begin = card.돛(), end = card.뎙();
            if (lastCardDownload > source.LastDownload) source.LastDownload = lastCardDownload;
            if (end > source.TimeEnd) source.TimeEnd = end;
            if (begin < end) source.DocumentedPeriodsInternal.Add(begin, end);
        }

        /// <summary>
        /// One generation's places, specific conditions, events and vehicles used (records whose
        /// time is set): each is kept once under its time (a vehicle under its registration, with
        /// its insertion and odometer at first use and its withdrawal and odometer at last use),
        /// a later read replacing it, as the activities are.
        /// </summary>
        private static void Merge(DriverDataSource source, NationAndRegionSource placeSource, List<global::돎.CardPlaceRecord> places,
            List<global::돎.CardSpecificConditionRecord> conditions, List<global::돎.CardEventFaultRecord> events, List<global::돎.CardVehicleRecord> vehicles)
        {
            foreach (global::돎.CardPlaceRecord place in places.Where(p => p.agl.덷()))
                source.NationsAndRegionsInternal.Dictionary[place.agl.돛] = new NationAndRegion { Nation = (Nation)place.agn.tx, Region = (Region)place.ago.Code, Source = placeSource };
            foreach (global::돎.CardSpecificConditionRecord condition in conditions.Where(c => c.agz.덷()))
                source.SpecificConditionsInternal.Dictionary[condition.agz.돛] = (SpecificConditionType)condition.aha;
            foreach (global::돎.CardEventFaultRecord record in events.Where(e => e.afg.덷()))
                source.DriverCardEventsInternal.Add(record.afg.돛, (EventFaultType)record.aff.ya, record.afh.덷() ? record.afh.돛 : record.afg.돛, record.afi.uc.Text);
            foreach (global::돎.CardVehicleRecord used in vehicles.Where(v => v.age.덷()))
            {
                string number = used.agg.uc.Text;
                DriverDataVehicle vehicle = source.Vehicles.FirstOrDefault(v => v.VehicleNumber == number);
                if (vehicle == null)
                    source.Vehicles.Add(vehicle = new DriverDataVehicle { Identity = number, VehicleNumber = number, VehicleRegistrationNation = ((Nation)used.agg.ub.tx).ToTachoCode() });
                if (used.agi != "") vehicle.VehicleIdentificationNumber = used.agi;
                vehicle.CardInsertionsInternal.Dictionary[used.age.돛] = true;
                vehicle.OdometerValuesInternal.Dictionary[used.age.돛] = used.agc.vl;
                if (!used.agf.덷()) continue;
                vehicle.CardInsertionsInternal.Dictionary[used.agf.돛] = false;
                vehicle.OdometerValuesInternal.Dictionary[used.agf.돛] = used.agd.vl;
            }
        }

        /// <summary>Activity 0 break/rest, 1 availability, 2 work, 3 driving; the card's slot, card and crew bits.</summary>
        private static DriverActivity ToActivity(ActivityChangeInfo change) => new DriverActivity(
            change.Activity switch
            {
                global::돎.ActivityKind.돎 => DriverActivityType.Availability,
                global::돎.ActivityKind.돛 => DriverActivityType.Work,
                global::돎.ActivityKind.돇 => DriverActivityType.Driving,
                _ => DriverActivityType.Break,
            },
            change.SlotBit == 1 ? DriverActivitySlot.CoDriver : DriverActivitySlot.Driver,
            change.CardBit == 1 ? DriverActivityCardState.NotInserted : DriverActivityCardState.Inserted,
            change.SlotBit == 1 ? DriverActivityWorkMode.Co_Driver : change.CrewBit == 1 ? DriverActivityWorkMode.Crew : DriverActivityWorkMode.SoloDriver,
            false);
    }
}
