/*
 * Moves each part of one vehicle unit download into a Vehicle's data, one private method per part.
 * Each method reads whichever generation blocks are present, skipping null ones, and converts
 * records through overloaded 덷 helpers. Calibration and sensor lists are replaced outright; times,
 * positions, odometer values and similar entries go into dictionaries through TryAdd, so the entry
 * first stored under a time stays. Days of akd form one kind, and days of ake and akf are read
 * together as another. Places flattens their place entries for three merges, and events and faults
 * get a string identity from Keyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lornerex.NorvaBex.API.Interface;

namespace 돎;

/// <summary>
/// The merges of the VU download import (VuImporter.cs): each takes one part of a download into the
/// vehicle's data. The technical ones replace what is stored; the others add what is missing.
/// </summary>
internal static partial class VuImporter
{
    /// <summary>The vehicle's identification (VIN, registration) from the download's overview.</summary>
    private static void 덷(Vehicle vehicle, 뎯 download)
    {
        VehicleIdentification read = download.GetVehicle().Identification;
        // The identification and registration numbers are always taken from the download; the
        // nation is only taken when it is nonzero, so a zero keeps the stored nation.
        vehicle.Identification.VehicleIdentificationNumber = read.VehicleIdentificationNumber;
        vehicle.Identification.VehicleRegistrationNumber = read.VehicleRegistrationNumber;
        if (read.VehicleRegistrationNation != 0)
        {
            vehicle.Identification.VehicleRegistrationNation = read.VehicleRegistrationNation;
        }
    }

    /// <summary>The calibrations of the technical data.</summary>
    private static void 돀(Vehicle vehicle, 뎯 download)
    {
        // The list is built fresh and assigned at the end, so stored calibrations are dropped, and
        // a download with none of akl, akm and akn leaves an empty list.
        var calibrations = new List<VehicleCalibration>();
        if (download.akl != null) calibrations.AddRange(download.akl.Calibrations.Select(덷));
        if (download.akm != null) calibrations.AddRange(download.akm.CalibrationRecords.Records.Select(덷));
        if (download.akn != null) calibrations.AddRange(download.akn.CalibrationRecords.Records.Select(덷));
        vehicle.VehicleData.TechnicalData.VehicleCalibrations = calibrations;
    }

    /// <summary>The motion sensors paired with the unit.</summary>
    private static void 뎚(Vehicle vehicle, 뎯 download)
    {
        var sensors = new List<VehicleSensorPaired>();
        // akl contributes exactly one paired sensor, while akm and akn each contribute a list of
        // records.
        if (download.akl != null) sensors.Add(덷(download.akl.SensorPaired));
        if (download.akm != null) sensors.AddRange(download.akm.SensorPairedRecords.Records.Select(덷));
        if (download.akn != null) sensors.AddRange(download.akn.SensorPairedRecords.Records.Select(덷));
        vehicle.VehicleData.TechnicalData.SensorsPaired = sensors;
    }

    /// <summary>The external GNSS facilities coupled with the unit (second generation only).</summary>
    private static void 뎓(Vehicle vehicle, 뎯 download)
    {
        // Only akm and akn are read, so a download with neither leaves this list empty.
        var sensors = new List<VehicleSensorExternalGNSSCoupled>();
        if (download.akm != null) sensors.AddRange(download.akm.SensorExternalGnssCoupledRecords.Records.Select(덷));
        if (download.akn != null) sensors.AddRange(download.akn.SensorExternalGnssCoupledRecords.Records.Select(덷));
        vehicle.VehicleData.TechnicalData.SensorsExternalGNSSCoupled = sensors;
    }

    /// <summary>The company cards of the company locks in the overview.</summary>
    private static void 덵(Vehicle vehicle, 뎯 download)
    {
        if (download.aka != null)
        {
            // OfType skips records of other types in the list. Each lock is turned into a card and
            // handed to 덷 together with the vehicle's card list.
            foreach (global::덷.뎌 companyLock in download.aka.CompanyLocksData.Records.OfType<global::덷.뎌>())
            {
                덷(vehicle.VehicleData.Cards, 덷(companyLock));
            }
        }

        // A null akb or akc gives an empty list through the null-conditional and new(), so the two
        // can be concatenated without further checks.
        foreach (global::돛.VuCompanyLocksRecordGen2 companyLock in (download.akb?.CompanyLocks.Records ?? new()).Concat(download.akc?.CompanyLocks.Records ?? new()))
        {
            덷(vehicle.VehicleData.Cards, 덷(companyLock));
        }
    }

    /// <summary>The control cards of the control activities in the overview.</summary>
    private static void 돒(Vehicle vehicle, 뎯 download)
    {
        if (download.aka != null)
        {
            foreach (global::덷.뎁 control in download.aka.ControlActivityData.Records.OfType<global::덷.뎁>())
            {
                덷(vehicle, control.vh);
            }
        }

        foreach (global::돛.VuControlActivityRecordGen2 control in (download.akb?.ControlActivity.Records ?? new()).Concat(download.akc?.ControlActivity.Records ?? new()))
        {
            덷(vehicle, control.ControlCardNumberAndGeneration);
        }
    }

    /// <summary>
    /// The cards inserted on each day and their insertion periods in the driver or co-driver slot.
    /// </summary>
    private static void 돎(Vehicle vehicle, 뎯 download)
    {
        foreach (global::뎡.돍 day in download.akd ?? new())
        {
            foreach (global::덷.돍 record in day.CardIWRecords)
            {
                // Records whose vs.uq.uk is set are skipped. For every other record, 덷 with the
                // vehicle's card list returns the card that receives the insertion.
                if (record.vs.uq.uk) continue;
                AddInsertion(덷(vehicle.VehicleData.Cards, 덷(record)), record.vv.Slot, record.돎.돛, record.돛.돛);
            }
        }

        foreach (global::뎡.뎷 day in (download.ake ?? new()).Concat(download.akf ?? new()))
        {
            foreach (global::돛.VuCardIWRecord record in day.CardIWRecords.Records)
            {
                if (record.ot.ti.uq.uk) continue;
                AddInsertion(덷(vehicle.VehicleData.Cards, 덷(record)), record.CardSlotNumber.Slot, record.CardInsertionTime.돛, record.CardWithdrawalTime.돛);
            }
        }

        static void AddInsertion(VehicleCard card, CardSlot slot, DateTime insertion, DateTime withdrawal)
        {
            // CardSlot.덷 selects the driver slot list; any other slot goes to the co-driver list.
            MediumTimeIntervals insertions = slot == CardSlot.덷 ? card.DriverSlotCardInsertionsInternal : card.CoDriverSlotCardInsertionsInternal;
            MediumTime begin = insertion;
            // An insertion whose begin equals one already stored in that slot is ignored even if
            // its withdrawal differs. Importing the same download twice therefore adds nothing,
            // and the first withdrawal time stays.
            if (insertions.Items.Any(x => x.TimeBegin == begin)) return;
            insertions.Items.Add(new MediumTimeInterval { TimeBegin = begin, TimeEnd = withdrawal });
        }
    }

    /// <summary>The activity changes of each day, in the driver's or co-driver's slot.</summary>
    private static void 돛(Vehicle vehicle, 뎯 download)
    {
        // Changes of all day kinds are gathered into one sequence with those of akd first, so at
        // equal times in the same slot the akd change is kept.
        IEnumerable<global::돛.ActivityChangeInfo> changes = (download.akd ?? new()).SelectMany(x => x.ActivityChanges.Changes)
            .Concat((download.ake ?? new()).Concat(download.akf ?? new()).SelectMany(x => x.ActivityChanges.Changes));
        foreach (global::돛.ActivityChangeInfo change in changes)
        {
            VehicleActivity activity = 덷(change);
            VehicleActivities activities = activity.Slot == VehicleActivitySlot.Driver ? vehicle.VehicleData.DriverActivitiesInternal : vehicle.VehicleData.CoDriverActivitiesInternal;
            // Keyed by the change time within the slot that activity.Slot selects; a change at a
            // time already stored for that slot is dropped.
            activities.Dictionary.TryAdd(change.Time, activity);
        }
    }

    /// <summary>The nations and regions entered at the begin and end of daily work periods.</summary>
    private static void 돇(Vehicle vehicle, 뎯 download)
    {
        foreach (Place place in Places(download))
        {
            // The nation and region bytes are cast straight to the enums, and 덷 derives the source
            // from the entry type; only the first place at a given time is kept.
            vehicle.VehicleData.NationsAndRegionsInternal.Dictionary.TryAdd(place.Time, new NationAndRegion
            {
                Nation = (Nation)place.Nation,
                Region = (Region)place.Region,
                Source = 덷(place.Type)
            });
        }
    }

    /// <summary>The specific conditions (out of scope, ferry or train crossing) of each day.</summary>
    private static void 뎡(Vehicle vehicle, 뎯 download)
    {
        IEnumerable<global::돛.SpecificConditionRecord> conditions = (download.akd ?? new()).SelectMany(x => x.SpecificConditions.Records)
            .Concat((download.ake ?? new()).Concat(download.akf ?? new()).SelectMany(x => x.SpecificConditions.Records));
        foreach (global::돛.SpecificConditionRecord condition in conditions)
        {
            // Keyed by the entry time, so a second condition at the same time is dropped whatever
            // its type.
            vehicle.VehicleData.SpecificConditionsInternal.Dictionary.TryAdd(condition.EntryTime.돛, (SpecificConditionType)condition.ConditionType);
        }
    }

    /// <summary>The GNSS positions of the second generation places.</summary>
    private static void 뎜(Vehicle vehicle, 뎯 download)
    {
        foreach (Place place in Places(download))
        {
            // Places from akd days carry a null Gnss and never give a position. The others need a
            // GNSS timestamp for which 덷() holds.
            if (place.Gnss == null || !place.Gnss.TimeStamp.덷()) continue;
            // Entry types without their own arm, including any not listed here, map to GNSSEnd.
            GNSSSource source = place.Type switch
            {
                PlaceEntryType.덷 => GNSSSource.CardBegin,
                PlaceEntryType.돎 => GNSSSource.CardEnd,
                PlaceEntryType.돛 => GNSSSource.ManualBegin,
                PlaceEntryType.돇 => GNSSSource.ManualEnd,
                PlaceEntryType.돖 => GNSSSource.VUBegin,
                PlaceEntryType.뎜 => GNSSSource.VUEnd,
                PlaceEntryType.뎡 => GNSSSource.GNSSBegin,
                _ => GNSSSource.GNSSEnd,
            };
            // Keyed by the GNSS timestamp, not by the place entry time.
            vehicle.VehicleData.GNSSPositionsInternal.Dictionary.TryAdd(place.Gnss.TimeStamp.돛,
                new GNSSPosition(place.Gnss.Coordinates.Latitude, place.Gnss.Coordinates.Longitude, place.Gnss.Accuracy.Value, source));
        }
    }

    /// <summary>The odometer value at the midnight that begins each day.</summary>
    private static void 뎙(Vehicle vehicle, 뎯 download)
    {
        foreach (global::뎡.돍 day in download.akd ?? new())
        {
            // Only days whose date passes 덷() give a value, keyed by that date.
            if (day.덷.덷()) vehicle.VehicleData.OdometerValuesInternal.Dictionary.TryAdd(day.덷.돛, day.OdometerMidnight.vl);
        }

        foreach (global::뎡.뎷 day in (download.ake ?? new()).Concat(download.akf ?? new()))
        {
            // For these days both 돛() results may be null, so they are checked before use.
            global::돛.뎬 date = day.덷.돛();
            global::돛.덴 odometer = day.OdometerMidnight.돛();
            if (date != null && date.덷() && odometer != null) vehicle.VehicleData.OdometerValuesInternal.Dictionary.TryAdd(date.돛, odometer.vl);
        }
    }

    /// <summary>The load and unload operations (second generation, version 2).</summary>
    private static void 덳(Vehicle vehicle, 뎯 download)
    {
        // Only akf days have load and unload operations. The stored value is the cast operation
        // type, keyed by its timestamp.
        foreach (QDF.VuLoadUnloadRecord operation in (download.akf ?? new()).SelectMany(x => x.LoadUnloadOperations))
        {
            vehicle.VehicleData.LoadUnloadOperationsInternal.Dictionary.TryAdd(operation.timeStamp.Value, (LoadUnloadOperation)operation.operationType.value);
        }
    }

    /// <summary>The begins and ends of daily work periods, on the card that entered them.</summary>
    private static void 뎛(Vehicle vehicle, 뎯 download)
    {
        foreach (Place place in Places(download))
        {
            // The card number is resolved against the vehicle here. Only a card already in the
            // vehicle's card list with that FullCardNumber gets the work period; a null number, or
            // one without a matching card, drops the place.
            string cardNumber = place.Card(vehicle);
            VehicleCard card = cardNumber == null ? null : vehicle.VehicleData.Cards.FirstOrDefault(x => x.FullCardNumber == cardNumber);
            // The place entry type is cast to DriverWorkPeriodType as it stands.
            card?.WorkPeriodsInternal.Dictionary.TryAdd(place.Time, (DriverWorkPeriodType)place.Type);
        }
    }

    /// <summary>
    /// The events and faults, over-speeding, and time adjustments. Only a newer download (update)
    /// changes records already stored.
    /// </summary>
    private static void 덷(Vehicle vehicle, 뎯 download, bool update)
    {
        if (download.akg != null)
        {
            // Each record is converted with the vehicle, given its identity, and stored together
            // with the update flag.
            foreach (global::덷.VuFaultRecord record in download.akg.Faults.VuFaultRecords) 덷(vehicle, Keyed(덷(vehicle, record)), update);
            foreach (global::덷.VuEventRecord record in download.akg.Events.VuEventRecords) 덷(vehicle, Keyed(덷(vehicle, record)), update);
            foreach (VuOverSpeedingEventRecord record in download.akg.OverSpeedingEvents.VuOverSpeedingEventRecords) 덷(vehicle, Keyed(덷(vehicle, record)), update);
            foreach (VuTimeAdjustmentRecord record in download.akg.TimeAdjustments.VuTimeAdjustmentRecords) 덷(vehicle, Keyed(덷(vehicle, record)), update);
            OverSpeedingControl(download.akg.OverSpeedingControl);
        }

        // akh and aki are read the same way and either may be null; each block can hold several
        // over-speeding control records.
        foreach (global::뎡.뎬 block in new[] { download.akh, download.aki }.Where(x => x != null))
        {
            foreach (global::돛.VuFaultRecordGen2 record in block.Faults.Records) 덷(vehicle, Keyed(덷(vehicle, record)), update);
            foreach (global::돛.VuEventRecordGen2 record in block.Events.Records) 덷(vehicle, Keyed(덷(vehicle, record)), update);
            foreach (global::돛.VuOverSpeedingEventRecordGen2 record in block.OverSpeedingEvents.Records) 덷(vehicle, Keyed(덷(vehicle, record)), update);
            foreach (global::돛.VuTimeAdjustmentRecordGen2 record in block.TimeAdjustments.Records) 덷(vehicle, Keyed(덷(vehicle, record)), update);
            foreach (global::돛.VuOverSpeedingControlData record in block.OverSpeedingControl.Records) OverSpeedingControl(record);
        }

        void OverSpeedingControl(global::돛.VuOverSpeedingControlData record)
        {
            // A control record is skipped only when neither of its two times passes 덷(). Otherwise
            // its identity is built from the last control time alone, with no type prefix.
            if (!record.LastOverspeedControlTime.덷() && !record.FirstOverspeedSince.덷()) return;
            덷(vehicle, new VehicleOverSpeedingControlData
            {
                Identity = Key(record.LastOverspeedControlTime.돛),
                FirstOverspeedSince = record.FirstOverspeedSince.돛,
                NumberOfOverspeedingSince = record.NumberOfOverspeedSince.Value
            }, update);
        }
    }

    /// <summary>The identity a stored record is kept under: its type and begin, or its times.</summary>
    private static VehicleFault Keyed(VehicleFault x) { x.Identity = Key(x.TimeBegin, (int)x.Type); return x; }
    private static VehicleEvent Keyed(VehicleEvent x) { x.Identity = Key(x.TimeBegin, (int)x.Type); return x; }
    private static VehicleOverSpeedingEvent Keyed(VehicleOverSpeedingEvent x) { x.Identity = Key(x.TimeBegin, (int)x.Type); return x; }
    /// <summary>
    /// A time adjustment has no type, so its identity is the old and new time keys joined without a
    /// separator.
    /// </summary>
    private static VehicleTimeAdjustment Keyed(VehicleTimeAdjustment x) { x.Identity = Key(x.OldTimeValue) + Key(x.NewTimeValue); return x; }

    /// <summary>
    /// Example: type 7 gives "7@" followed by the fourteen digits of the time, and without a type
    /// only the digits remain. Two records of one type within the same second therefore share an
    /// identity.
    /// </summary>
    private static string Key(DateTime time, int type = -1) => (type < 0 ? "" : type + "@") + time.ToString("yyyyMMddHHmmss");

    /// <summary>One place entry of a daily work period: the card, when, which entry, where.</summary>
    private sealed record Place(Func<Vehicle, string> Card, DateTime Time, PlaceEntryType Type, byte Nation, byte Region, global::덷.GnssPlaceAuthRecord Gnss);

    /// <summary>The valid place entries of all days, any generation.</summary>
    private static IEnumerable<Place> Places(뎯 download)
    {
        // This is an iterator, so the download is walked again each time a merge enumerates it.
        foreach (global::뎡.돍 day in download.akd ?? new())
        {
            foreach (global::덷.VuPlaceDailyWorkPeriodRecord record in day.Places.Records)
            {
                global::덷.PlaceRecordGen1 place = record.Place;
                // Entries whose entry time fails 덷() are skipped in every branch.
                if (!place.EntryTime.덷()) continue;
                // The card number is captured as a function, so it is only resolved against a
                // vehicle when a merge calls Card.
                yield return new Place(v => 덷(v, record.FullCardNumber), place.EntryTime.돛, place.EntryTypeDailyWorkPeriod.Type, place.DailyWorkPeriodCountry.tx, place.DailyWorkPeriodRegion.Code, null);
            }
        }

        foreach (global::뎡.뎷 day in (download.ake ?? new()).Concat(download.akf ?? new()))
        {
            // Day places of ake and akf come in two list types. Plain records get their GNSS data
            // through FromPlaceRecord, authenticated ones carry it directly, and any other list
            // type yields nothing.
            if (day.Places is global::덷.VuPlaceDailyWorkPeriodList places)
            {
                foreach (global::돛.VuPlaceDailyWorkPeriodRecord record in places.Records)
                {
                    global::덷.PlaceRecord place = record.PlaceRecord;
                    if (!place.EntryTime.덷()) continue;
                    yield return new Place(v => 덷(v, record.FullCardNumberAndGeneration), place.EntryTime.돛, place.EntryType.Type, place.Country.tx, place.Region.Code,
                        global::덷.GnssPlaceAuthRecord.FromPlaceRecord(place.GnssPlace));
                }
            }
            else if (day.Places is global::덷.VuPlaceAuthDailyWorkPeriodList authPlaces)
            {
                foreach (global::돛.VuPlaceAuthDailyWorkPeriodRecord record in authPlaces.Records)
                {
                    global::덷.PlaceAuthRecord place = record.PlaceAuthRecord;
                    if (!place.EntryTime.덷()) continue;
                    yield return new Place(v => 덷(v, record.FullCardNumberAndGeneration), place.EntryTime.돛, place.EntryType.Type, place.Country.tx, place.Region.Code, place.GnssPlaceAuth);
                }
            }
        }
    }
}
