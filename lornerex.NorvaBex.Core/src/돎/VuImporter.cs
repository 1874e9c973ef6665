/*
 * Turns the parsed records of a vehicle-unit download, which arrive in several record layouts,
 * into the application's vehicle model and merges them into the vehicle's stored data. The merge
 * entry at the end loads VehicleData, finds the download time and decides whether this download is
 * newer than the last one recorded. Only a newer download replaces the last-download time and the
 * technical identification, while the remaining import steps run for every download. The helpers
 * share state through vehicle.VehicleData: card lookups add to its Cards list as a side effect,
 * and the add-or-update methods write into its EventsAndFaults lists, so VehicleData must be
 * loaded before any of them runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;

namespace 돎;

internal static partial class VuImporter
{
    /// <summary>
    /// Builds the basic card identity from a 뎯 card: the issuing member state is copied to both the
    /// top level and the identification, along with number, replacement index and renewal index.
    /// CardIdentification uses a nested object initializer, which sets properties on the instance
    /// TachoCardInfo already holds rather than assigning a new one. If that instance were null,
    /// this would throw NullReferenceException.
    /// </summary>
    private static TachoCardInfo 덷(global::덷.뎯 card) => new TachoCardInfo
    {
        CardIssuingMemberState = (Nation)card.up.tx,
        CardIdentification =
        {
            CardIssuingMemberState = (Nation)card.up.tx,
            CardNumber = card.uq.ul,
            CardReplacementIndex = card.uq.um.ui,
            CardRenewalIndex = card.uq.un.uj
        }
    };

    /// <summary>
    /// Starts from the basic identity in ti and adds only the generation. The raw value in tj.th is
    /// cast straight to TachoCardGeneration without a range check.
    /// </summary>
    private static TachoCardInfo 덷(global::덷.FullCardNumberAndGeneration card)
    {
        var cardInfo = 덷(card.ti);
        cardInfo.Generation = (TachoCardGeneration)card.tj.th;

        return cardInfo;
    }

    /// <summary>
    /// Adds the holder's first name, surname and card expiry on top of the identity built from ot.
    /// The overload at 45 does the same for a record with another layout, so a change to one
    /// usually belongs in both.
    /// </summary>
    private static TachoCardInfo 덷(global::돛.VuCardIWRecord card)
    {
        TachoCardInfo cardInfo = 덷(card.ot);
        cardInfo.CardHolder.FirstName = card.os.돎.us;
        cardInfo.CardHolder.Surname = card.os.vm.us;
        cardInfo.CardExpiry = card.ou.돛;

        return cardInfo;
    }

    private static TachoCardInfo 덷(global::덷.돍 card)
    {
        TachoCardInfo cardInfo = 덷(card.vs);
        cardInfo.CardHolder.FirstName = card.vr.돎.us;
        cardInfo.CardHolder.Surname = card.vr.vm.us;
        cardInfo.CardExpiry = card.vt.돛;

        return cardInfo;
    }

    /// <summary>
    /// Fills OrganizationName and Address instead of a person's names, and sets no expiry. The Gen2
    /// overload below reads the same values from differently named fields.
    /// </summary>
    private static TachoCardInfo 덷(global::덷.뎌 card)
    {
        TachoCardInfo cardInfo = 덷(card.vb);
        cardInfo.CardHolder.OrganizationName = card.uz.us;
        cardInfo.CardHolder.Address = card.va.ux;

        return cardInfo;
    }

    private static TachoCardInfo 덷(global::돛.VuCompanyLocksRecordGen2 card)
    {
        TachoCardInfo cardInfo = 덷(card.tg);
        cardInfo.CardHolder.OrganizationName = card.te.us;
        cardInfo.CardHolder.Address = card.tf.ux;

        return cardInfo;
    }

    /// <summary>
    /// Finds or creates the vehicle's card entry keyed by the full card number string, using an
    /// ordinal comparison. The scan is linear and stops at the first match, whose CardInfo absorbs
    /// the new info through Merge, so several sightings of one card build up a single entry. An
    /// unknown number appends a new VehicleCard. Example: two fault records naming the same driver
    /// card add one card, and the second call merges into it.
    /// </summary>
    private static VehicleCard 덷(List<VehicleCard> cards, TachoCardInfo info)
    {
        string fullCardNumber = info.CardIdentification.ToFullCardNumber();
        foreach (VehicleCard card in cards)
        {
            if (card.FullCardNumber != fullCardNumber)
            {
                continue;
            }

            card.CardInfo.Merge(info);
            return card;
        }

        var card2 = new VehicleCard();
        card2.FullCardNumber = fullCardNumber;
        card2.CardInfo.Merge(info);
        cards.Add(card2);
        return card2;
    }

    /// <summary>
    /// Maps one activity change record to a slot. wm equal to 0 gives Driver, and any other value
    /// gives Codriver. A true wp gives card state None, otherwise Inserted. The result of 돒()
    /// chooses Team or Solo.
    /// </summary>
    private static VehicleActivity 덷(global::돛.ActivityChangeInfo record)
    {
        var slot = new VehicleActivity();
        if (record.wm == 0)
        {
            slot.Slot = VehicleActivitySlot.Driver;
        }
        else
        {
            slot.Slot = VehicleActivitySlot.Codriver;
        }

        slot.CardState = (record.wp ? VehicleActivityCardState.None : VehicleActivityCardState.Inserted);
        slot.WorkMode = (record.돒() ? VehicleActivityWorkMode.Team : VehicleActivityWorkMode.Solo);
        // Rest is the starting value, and each following test may overwrite it. An activity kind
        // matched by none of the tests therefore stays Rest.
        slot.Type = VehicleActivityType.Rest;
        if (record.wq == ActivityKind.돇)
        {
            slot.Type = VehicleActivityType.Drive;
        }

        if (record.wq == 0)
        {
            slot.Type = VehicleActivityType.Rest;
        }

        if (record.wq == ActivityKind.돛)
        {
            slot.Type = VehicleActivityType.Work;
        }

        if (record.wq == ActivityKind.돎)
        {
            slot.Type = VehicleActivityType.Availability;
        }

        return slot;
    }

    /// <summary>
    /// Picks the download time from the first source that has one, in a fixed order: akc, then akb,
    /// then aka. A time is taken only when 덷() on it returns true. Changing the order changes which
    /// timestamp wins when several are present.
    /// </summary>
    private static System.DateTime 덷(뎯 download)
    {
        if (download.akc != null && download.akc.ahm.돛().덷())
        {
            return download.akc.ahm.돛().돛;
        }

        if (download.akb != null && download.akb.ahc.돛().덷())
        {
            return download.akb.ahc.돛().돛;
        }

        if (download.aka != null && download.aka.ags.덷())
        {
            return download.aka.ags.돛;
        }

        // With no usable time, the merge cannot decide newer versus older, so the whole import
        // fails here. By this point VehicleData is already loaded and BuildVersion already set,
        // but nothing has been merged yet.
        throw new Exception(d.hb.뎚덷());
    }

    /// <summary>
    /// Translates the place entry type into the API's nation/region source, one case to one value.
    /// Any value not listed falls through to Manual.
    /// </summary>
    private static NationAndRegionSource 덷(PlaceEntryType source) => source switch
    {
        PlaceEntryType.덷 => NationAndRegionSource.RegionIsDriver,
        PlaceEntryType.돎 => NationAndRegionSource.RegionIsCoDriver,
        PlaceEntryType.돛 => NationAndRegionSource.RegionIsOwner,
        PlaceEntryType.돇 => NationAndRegionSource.RegionIsCompany,
        PlaceEntryType.돖 => NationAndRegionSource.NationIsDriver,
        PlaceEntryType.뎜 => NationAndRegionSource.NationIsCoDriver,
        PlaceEntryType.뎡 => NationAndRegionSource.Null,
        PlaceEntryType.뎙 => (NationAndRegionSource)8,
        _ => NationAndRegionSource.Manual,
    };

    /// <summary>
    /// Records which periods this download covers: each day that has a usable date in the akd, ake
    /// or akf collections is added to DownloadedPeriodsInternal. Dates for which 덷() returns false
    /// are skipped.
    /// </summary>
    private static void 돖(Vehicle vehicle, 뎯 download)
    {
        var times = vehicle.VehicleData.DownloadedPeriodsInternal;
        System.DateTime downloadTime = 덷(download);
        if (download.akd != null)
        {
            foreach (global::뎡.돍 item in download.akd)
            {
                if (item.덷.덷())
                {
                    AddDay(item.덷.돛);
                }
            }
        }

        if (download.ake != null)
        {
            foreach (global::뎡.뎷 item2 in download.ake)
            {
                if (item2.덷.돛().덷())
                {
                    AddDay(item2.덷.돛().돛);
                }
            }
        }

        // akf is the last collection, so returning here when it is null skips only that
        // collection; the two collections above have already been processed.
        if (download.akf == null)
        {
            return;
        }

        foreach (global::뎡.돊 item3 in download.akf)
        {
            if (item3.덷.돛().덷())
            {
                AddDay(item3.덷.돛().돛);
            }
        }

        // Adds one day as a period from midnight to the next midnight, cut short at the download
        // time when the download happened inside that day. Example: for a download at 14:30 on the
        // day being added, the period runs 00:00–14:30. A day wholly before the download, or a
        // download exactly at 00:00, gives the full 24 hours. The local function captures times
        // and downloadTime from the enclosing method.
        void AddDay(System.DateTime day)
        {
            System.DateTime dayStart = day.StartOfTheDay();
            System.DateTime dayEnd = dayStart.AddDays(1.0);
            // The bounds are strict, so a download at exactly dayStart does not shorten the day.
            if (downloadTime > dayStart && downloadTime < dayEnd)
            {
                dayEnd = downloadTime;
            }

            if (dayEnd > dayStart)
            {
                times.Add((SmallTime)dayStart, (SmallTime)dayEnd);
            }
        }
    }

    /// <summary>
    /// Returns the full card number used to reference a card from an event or fault. When uq.uk is
    /// set it returns null and registers nothing. Otherwise the card is added to or merged into
    /// vehicle.VehicleData.Cards, so calling this changes the vehicle's card list.
    /// </summary>
    private static string 덷(Vehicle vehicle, global::덷.뎯 card)
    {
        if (card.uq.uk)
        {
            return null;
        }

        TachoCardInfo info = 덷(card);
        return 덷(vehicle.VehicleData.Cards, info).FullCardNumber;
    }

    /// <summary>
    /// The same null rule as above, tested through ti. The generation from this record is included
    /// in the info merged into the card list.
    /// </summary>
    private static string 덷(Vehicle vehicle, global::덷.FullCardNumberAndGeneration card)
    {
        if (card.ti.uq.uk)
        {
            return null;
        }

        TachoCardInfo info = 덷(card);
        return 덷(vehicle.VehicleData.Cards, info).FullCardNumber;
    }

    /// <summary>
    /// Converts a fault record. TimeEnd falls back to TimeBegin when 덷() on the end time returns
    /// false, so a fault without an end has zero length. Each of the four card references may
    /// register a card on the vehicle as a side effect.
    /// </summary>
    private static VehicleFault 덷(Vehicle vehicle, global::덷.VuFaultRecord record)
    {
        var fault = new VehicleFault();
        fault.Type = (EventFaultType)record.yc.ya;
        fault.Purpose = (EventFaultRecordPurpose)record.yd.yb;
        fault.TimeBegin = record.ye.돛;
        fault.TimeEnd = (record.돎.덷() ? record.돎.돛 : fault.TimeBegin);
        fault.DriverCardBegin = 덷(vehicle, record.yf);
        fault.DriverCardEnd = 덷(vehicle, record.돛);
        fault.CoDriverCardBegin = 덷(vehicle, record.yg);
        fault.CoDriverCardEnd = 덷(vehicle, record.돇);
        return fault;
    }

    /// <summary>
    /// The Gen2 fault layout is converted like the one above, plus the manufacturer code and the
    /// manufacturer-specific error code.
    /// </summary>
    private static VehicleFault 덷(Vehicle vehicle, 돛.VuFaultRecordGen2 record)
    {
        var fault = new VehicleFault();
        fault.Type = (EventFaultType)record.su.ya;
        fault.Purpose = (EventFaultRecordPurpose)record.sv.yb;
        fault.TimeBegin = record.sw.돛;
        fault.TimeEnd = (record.돎.덷() ? record.돎.돛 : fault.TimeBegin);
        fault.DriverCardBegin = 덷(vehicle, record.sx);
        fault.DriverCardEnd = 덷(vehicle, record.돛);
        fault.CoDriverCardBegin = 덷(vehicle, record.sy);
        fault.CoDriverCardEnd = 덷(vehicle, record.돇);
        fault.ManufacturerCode = (VehicleManufacturerCode)record.sz.ss.zo;
        fault.ManufacturerSpecificErrorCode = record.sz.st;
        return fault;
    }

    /// <summary>
    /// Converts an event record the same way as a fault. It also carries the count of similar
    /// events, which is cast to int.
    /// </summary>
    private static VehicleEvent 덷(Vehicle vehicle, global::덷.VuEventRecord record)
    {
        var @event = new VehicleEvent();
        @event.Type = (EventFaultType)record.yk.ya;
        @event.Purpose = (EventFaultRecordPurpose)record.yl.yb;
        @event.TimeBegin = record.ym.돛;
        @event.TimeEnd = (record.돎.덷() ? record.돎.돛 : @event.TimeBegin);
        @event.SimilarEventsNumber = (int)record.yp.yj;
        @event.DriverCardBegin = 덷(vehicle, record.yn);
        @event.DriverCardEnd = 덷(vehicle, record.돛);
        @event.CoDriverCardBegin = 덷(vehicle, record.yo);
        @event.CoDriverCardEnd = 덷(vehicle, record.돇);
        return @event;
    }

    /// <summary>
    /// The Gen2 event layout also carries the manufacturer code and the manufacturer-specific error
    /// code.
    /// </summary>
    private static VehicleEvent 덷(Vehicle vehicle, 돛.VuEventRecordGen2 record)
    {
        var @event = new VehicleEvent();
        @event.Type = (EventFaultType)record.sl.ya;
        @event.Purpose = (EventFaultRecordPurpose)record.sm.yb;
        @event.TimeBegin = record.sn.돛;
        @event.TimeEnd = (record.돎.덷() ? record.돎.돛 : @event.TimeBegin);
        @event.SimilarEventsNumber = (int)record.sq.yj;
        @event.DriverCardBegin = 덷(vehicle, record.so);
        @event.DriverCardEnd = 덷(vehicle, record.돛);
        @event.CoDriverCardBegin = 덷(vehicle, record.sp);
        @event.CoDriverCardEnd = 덷(vehicle, record.돇);
        @event.ManufacturerCode = (VehicleManufacturerCode)record.sr.ss.zo;
        @event.ManufacturerSpecificErrorCode = record.sr.st;
        return @event;
    }

    /// <summary>
    /// In this layout, the driver end card comes from mh and the co-driver begin card from 돛,
    /// unlike the other event overloads. Keep this mapping when editing.
    /// </summary>
    private static VehicleEvent 덷(Vehicle vehicle, 돛.뎂 record)
    {
        var @event = new VehicleEvent();
        @event.Type = (EventFaultType)record.md.ya;
        @event.Purpose = (EventFaultRecordPurpose)record.me.yb;
        @event.TimeBegin = record.mf.돛;
        @event.TimeEnd = (record.돎.덷() ? record.돎.돛 : @event.TimeBegin);
        @event.SimilarEventsNumber = (int)record.mi.yj;
        @event.DriverCardBegin = 덷(vehicle, record.mg);
        @event.DriverCardEnd = 덷(vehicle, record.mh);
        @event.CoDriverCardBegin = 덷(vehicle, record.돛);
        @event.CoDriverCardEnd = 덷(vehicle, record.돇);
        return @event;
    }

    /// <summary>
    /// An overspeeding event keeps only the driver card at its start, along with average and
    /// maximum speed. The end time falls back to the start time when 덷() on za returns false.
    /// </summary>
    private static VehicleOverSpeedingEvent 덷(Vehicle vehicle, VuOverSpeedingEventRecord record)
    {
        var overEvent = new VehicleOverSpeedingEvent();
        overEvent.Type = (EventFaultType)record.yx.ya;
        overEvent.Purpose = (EventFaultRecordPurpose)record.yy.yb;
        overEvent.TimeBegin = record.yz.돛;
        overEvent.TimeEnd = (record.za.덷() ? record.za.돛 : overEvent.TimeBegin);
        overEvent.AverageSpeedValue = (int)record.zc.yv;
        overEvent.MaxSpeedValue = (int)record.zb.yv;
        overEvent.SimilarEventsNumber = (int)record.ze.yj;
        overEvent.DriverCardBegin = 덷(vehicle, record.zd);
        return overEvent;
    }

    /// <summary>
    /// The Gen2 overspeeding layout is mapped field for field like the overload above.
    /// </summary>
    private static VehicleOverSpeedingEvent 덷(Vehicle vehicle, 돛.VuOverSpeedingEventRecordGen2 record)
    {
        var overEvent = new VehicleOverSpeedingEvent();
        overEvent.Type = (EventFaultType)record.se.ya;
        overEvent.Purpose = (EventFaultRecordPurpose)record.sf.yb;
        overEvent.TimeBegin = record.sg.돛;
        overEvent.TimeEnd = (record.돎.덷() ? record.돎.돛 : overEvent.TimeBegin);
        overEvent.AverageSpeedValue = (int)record.si.yv;
        overEvent.MaxSpeedValue = (int)record.sh.yv;
        overEvent.SimilarEventsNumber = (int)record.sk.yj;
        overEvent.DriverCardBegin = 덷(vehicle, record.sj);
        return overEvent;
    }

    /// <summary>
    /// A clock adjustment keeps the old and new time values plus the workshop name, address and
    /// card. The workshop card is also registered on the vehicle through the card lookup.
    /// </summary>
    private static VehicleTimeAdjustment 덷(Vehicle vehicle, VuTimeAdjustmentRecord record) => new VehicleTimeAdjustment
    {
        OldTimeValue = record.zh.돛,
        NewTimeValue = record.돎.돛,
        WorkshopName = record.zi.us,
        WorkshopAddress = record.zj.ux,
        WorkshopCard = 덷(vehicle, record.zk)
    };

    private static VehicleTimeAdjustment 덷(Vehicle vehicle, 돛.VuTimeAdjustmentRecordGen2 record) => new VehicleTimeAdjustment
    {
        OldTimeValue = record.sa.돛,
        NewTimeValue = record.돎.돛,
        WorkshopName = record.sb.us,
        WorkshopAddress = record.sc.ux,
        WorkshopCard = 덷(vehicle, record.sd)
    };

    /// <summary>
    /// A GNSS time adjustment keeps only the old and new time values, with no card or workshop.
    /// </summary>
    private static VehicleTimeAdjustmentGNSS 덷(Vehicle vehicle, 돛.VuTimeAdjustmentGnssRecord record) => new VehicleTimeAdjustmentGNSS
    {
        OldTimeValue = record.rz.돛,
        NewTimeValue = record.돎.돛
    };

    /// <summary>
    /// Adds a fault unless one with the same Identity already exists; the search is linear. An
    /// existing fault is left as stored unless update is true, and even then Type and TimeBegin are
    /// never overwritten. Calling this once per record makes the cost grow with the square of the
    /// list size.
    /// </summary>
    private static void 덷(Vehicle vehicle, VehicleFault item, bool update = false)
    {
        List<VehicleFault> faults = vehicle.VehicleData.EventsAndFaults.Faults;
        VehicleFault vehicleFault = faults.FirstOrDefault((VehicleFault x) => x.Identity == item.Identity);
        if (vehicleFault == null)
        {
            faults.Add(item);
        }
        else if (update)
        {
            vehicleFault.TimeEnd = item.TimeEnd;
            vehicleFault.Purpose = item.Purpose;
            vehicleFault.DriverCardBegin = item.DriverCardBegin;
            vehicleFault.DriverCardEnd = item.DriverCardEnd;
            vehicleFault.CoDriverCardBegin = item.CoDriverCardBegin;
            vehicleFault.CoDriverCardEnd = item.CoDriverCardEnd;
            vehicleFault.ManufacturerCode = item.ManufacturerCode;
            vehicleFault.ManufacturerSpecificErrorCode = item.ManufacturerSpecificErrorCode;
        }
    }

    /// <summary>
    /// Works like the fault version. On update it also refreshes SimilarEventsNumber, and it
    /// likewise leaves Type and TimeBegin untouched.
    /// </summary>
    private static void 덷(Vehicle vehicle, VehicleEvent item, bool update = false)
    {
        List<VehicleEvent> events = vehicle.VehicleData.EventsAndFaults.Events;
        VehicleEvent vehicleEvent = events.FirstOrDefault((VehicleEvent x) => x.Identity == item.Identity);
        if (vehicleEvent == null)
        {
            events.Add(item);
        }
        else if (update)
        {
            vehicleEvent.TimeEnd = item.TimeEnd;
            vehicleEvent.SimilarEventsNumber = item.SimilarEventsNumber;
            vehicleEvent.Purpose = item.Purpose;
            vehicleEvent.DriverCardBegin = item.DriverCardBegin;
            vehicleEvent.DriverCardEnd = item.DriverCardEnd;
            vehicleEvent.CoDriverCardBegin = item.CoDriverCardBegin;
            vehicleEvent.CoDriverCardEnd = item.CoDriverCardEnd;
            vehicleEvent.ManufacturerCode = item.ManufacturerCode;
            vehicleEvent.ManufacturerSpecificErrorCode = item.ManufacturerSpecificErrorCode;
        }
    }

    /// <summary>
    /// For a matching overspeeding control entry, only the first-overspeed time and the count are
    /// refreshed, and only when update is true.
    /// </summary>
    private static void 덷(Vehicle vehicle, VehicleOverSpeedingControlData item, bool update = false)
    {
        List<VehicleOverSpeedingControlData> overSpeedingControls = vehicle.VehicleData.EventsAndFaults.OverSpeedingControls;
        VehicleOverSpeedingControlData vehicleOverSpeedingControlData = overSpeedingControls.FirstOrDefault((VehicleOverSpeedingControlData x) => x.Identity == item.Identity);
        if (vehicleOverSpeedingControlData == null)
        {
            overSpeedingControls.Add(item);
        }
        else if (update)
        {
            vehicleOverSpeedingControlData.FirstOverspeedSince = item.FirstOverspeedSince;
            vehicleOverSpeedingControlData.NumberOfOverspeedingSince = item.NumberOfOverspeedingSince;
        }
    }

    /// <summary>
    /// On update, the overspeeding event's end time, counts, purpose, speeds and driver card are
    /// refreshed. Type and TimeBegin stay as stored.
    /// </summary>
    private static void 덷(Vehicle vehicle, VehicleOverSpeedingEvent item, bool update = false)
    {
        List<VehicleOverSpeedingEvent> overSpeedingEvents = vehicle.VehicleData.EventsAndFaults.OverSpeedingEvents;
        VehicleOverSpeedingEvent vehicleOverSpeedingEvent = overSpeedingEvents.FirstOrDefault((VehicleOverSpeedingEvent x) => x.Identity == item.Identity);
        if (vehicleOverSpeedingEvent == null)
        {
            overSpeedingEvents.Add(item);
        }
        else if (update)
        {
            vehicleOverSpeedingEvent.TimeEnd = item.TimeEnd;
            vehicleOverSpeedingEvent.SimilarEventsNumber = item.SimilarEventsNumber;
            vehicleOverSpeedingEvent.Purpose = item.Purpose;
            vehicleOverSpeedingEvent.AverageSpeedValue = item.AverageSpeedValue;
            vehicleOverSpeedingEvent.MaxSpeedValue = item.MaxSpeedValue;
            vehicleOverSpeedingEvent.DriverCardBegin = item.DriverCardBegin;
        }
    }

    /// <summary>
    /// Every field except Identity is refreshed on update, including OldTimeValue and NewTimeValue.
    /// </summary>
    private static void 덷(Vehicle vehicle, VehicleTimeAdjustment item, bool update = false)
    {
        List<VehicleTimeAdjustment> timeAdjustments = vehicle.VehicleData.EventsAndFaults.TimeAdjustments;
        VehicleTimeAdjustment vehicleTimeAdjustment = timeAdjustments.FirstOrDefault((VehicleTimeAdjustment x) => x.Identity == item.Identity);
        if (vehicleTimeAdjustment == null)
        {
            timeAdjustments.Add(item);
        }
        else if (update)
        {
            vehicleTimeAdjustment.OldTimeValue = item.OldTimeValue;
            vehicleTimeAdjustment.NewTimeValue = item.NewTimeValue;
            vehicleTimeAdjustment.WorkshopName = item.WorkshopName;
            vehicleTimeAdjustment.WorkshopAddress = item.WorkshopAddress;
            vehicleTimeAdjustment.WorkshopCard = item.WorkshopCard;
        }
    }

    /// <summary>
    /// GNSS adjustments have only the two time values, and both are replaced on update.
    /// </summary>
    private static void 덷(Vehicle vehicle, VehicleTimeAdjustmentGNSS item, bool update = false)
    {
        List<VehicleTimeAdjustmentGNSS> timeAdjustmentsGNSS = vehicle.VehicleData.EventsAndFaults.TimeAdjustmentsGNSS;
        VehicleTimeAdjustmentGNSS vehicleTimeAdjustmentGNSS = timeAdjustmentsGNSS.FirstOrDefault((VehicleTimeAdjustmentGNSS x) => x.Identity == item.Identity);
        if (vehicleTimeAdjustmentGNSS == null)
        {
            timeAdjustmentsGNSS.Add(item);
        }
        else if (update)
        {
            vehicleTimeAdjustmentGNSS.OldTimeValue = item.OldTimeValue;
            vehicleTimeAdjustmentGNSS.NewTimeValue = item.NewTimeValue;
        }
    }

    /// <summary>
    /// This overload does not read Type from the record. It fixes Type to byte.MaxValue cast to
    /// VehicleEquipmentType, whereas the overload at 489 reads Type from the record. Callers choose
    /// between the two by casting the serial to one type or the other.
    /// </summary>
    private static global::lornerex.NorvaBex.API.Interface.ExtendedSerialNumber 덷(ExtendedSerialNumber serial) => new global::lornerex.NorvaBex.API.Interface.ExtendedSerialNumber
    {
        // The serial number and the month-year are stored as their ToString text, not as numbers.
        SerialNumber = serial.zp.ToString(),
        MonthYear = serial.zq.ToString(),
        Type = (VehicleEquipmentType)byte.MaxValue,
        ManufacturerCode = (VehicleManufacturerCode)serial.zs.zo
    };

    private static global::lornerex.NorvaBex.API.Interface.ExtendedSerialNumber 덷(global::덷.ExtendedSerialNumber serial) => new global::lornerex.NorvaBex.API.Interface.ExtendedSerialNumber
    {
        SerialNumber = serial.qz.ToString(),
        MonthYear = serial.ra.ToString(),
        Type = serial.rb.uh,
        ManufacturerCode = (VehicleManufacturerCode)serial.rc.zo
    };

    /// <summary>
    /// Converts a calibration record. The workshop card is built as card info only, so unlike event
    /// cards it is not added to the vehicle's Cards list. Its expiry is then overwritten from aat.
    /// CalibrationCountry and its timestamp are fixed values here, while the V2 overload reads them
    /// from the record.
    /// </summary>
    private static VehicleCalibration 덷(돬 record)
    {
        var calibration = new VehicleCalibration();
        calibration.Purpose = (global::lornerex.NorvaBex.API.Interface.CalibrationPurpose)record.aap.aak;
        calibration.WorkshopName = record.aaq.us;
        calibration.WorkshopAddress = record.aar.ux;
        calibration.WorkshopCard = 덷(record.aas);
        calibration.WorkshopCard.CardExpiry = record.aat.돛;
        calibration.VehicleIdentification.VehicleIdentificationNumber = record.aau.tw;
        calibration.VehicleIdentification.VehicleRegistrationNumber = record.aav.uc.ua;
        calibration.VehicleIdentification.VehicleRegistrationNation = (Nation)record.aav.ub.tx;
        // Both constants and the authorized speed are kept as text. The odometer values are
        // widened to long.
        calibration.WVehicleCharacteristicConstant = record.aaw.aal.ToString();
        calibration.KConstantOfrecordingEquipment = record.aax.aam.ToString();
        calibration.TyreSize = record.aaz.aao;
        calibration.AuthorizedSpeed = record.aba.ToString();
        calibration.OldOdomaterValue = (long)record.abb.vl;
        calibration.NewOdomaterValue = (long)record.돎.vl;
        calibration.NextCalibrationDate = record.돇.돛;
        calibration.CalibrationCountry = (Nation)0;
        calibration.CalibrationCountryTimeStamp = new System.DateTime(1990, 1, 1);
        return calibration;
    }

    /// <summary>
    /// This calibration layout is mapped the same way as the overload above, with its own field
    /// names and the same fixed country and timestamp.
    /// </summary>
    private static VehicleCalibration 덷(global::돛.VuCalibrationRecord record)
    {
        var calibration = new VehicleCalibration();
        calibration.Purpose = (global::lornerex.NorvaBex.API.Interface.CalibrationPurpose)record.pg.aak;
        calibration.WorkshopName = record.ph.us;
        calibration.WorkshopAddress = record.pi.ux;
        calibration.WorkshopCard = 덷(record.pj);
        calibration.WorkshopCard.CardExpiry = record.pk.돛;
        calibration.VehicleIdentification.VehicleIdentificationNumber = record.pl.tw;
        calibration.VehicleIdentification.VehicleRegistrationNumber = record.pm.uc.ua;
        calibration.VehicleIdentification.VehicleRegistrationNation = (Nation)record.pm.ub.tx;
        calibration.WVehicleCharacteristicConstant = record.pn.aal.ToString();
        calibration.KConstantOfrecordingEquipment = record.po.aam.ToString();
        calibration.TyreSize = record.pq.aao;
        calibration.AuthorizedSpeed = record.pr.ToString();
        calibration.OldOdomaterValue = (long)record.ps.vl;
        calibration.NewOdomaterValue = (long)record.pt.vl;
        calibration.NextCalibrationDate = record.돇.돛;
        calibration.CalibrationCountry = (Nation)0;
        calibration.CalibrationCountryTimeStamp = new System.DateTime(1990, 1, 1);
        return calibration;
    }

    /// <summary>
    /// This overload takes CalibrationCountry from qq and its timestamp from 돖, so a calibration
    /// imported through it carries a real country.
    /// </summary>
    private static VehicleCalibration 덷(global::돛.VuCalibrationRecordV2 record)
    {
        var calibration = new VehicleCalibration();
        calibration.Purpose = (global::lornerex.NorvaBex.API.Interface.CalibrationPurpose)record.pw.aak;
        calibration.WorkshopName = record.px.us;
        calibration.WorkshopAddress = record.py.ux;
        calibration.WorkshopCard = 덷(record.pz);
        calibration.WorkshopCard.CardExpiry = record.qa.돛;
        calibration.VehicleIdentification.VehicleIdentificationNumber = record.qb.tw;
        calibration.VehicleIdentification.VehicleRegistrationNumber = record.qc.uc.ua;
        calibration.VehicleIdentification.VehicleRegistrationNation = (Nation)record.qc.ub.tx;
        calibration.WVehicleCharacteristicConstant = record.qd.aal.ToString();
        calibration.KConstantOfrecordingEquipment = record.qe.aam.ToString();
        calibration.TyreSize = record.qg.aao;
        calibration.AuthorizedSpeed = record.qh.ToString();
        calibration.OldOdomaterValue = (long)record.qi.vl;
        calibration.NewOdomaterValue = (long)record.qj.vl;
        calibration.NextCalibrationDate = record.돇.돛;
        calibration.CalibrationCountry = (Nation)record.qq.tx;
        calibration.CalibrationCountryTimeStamp = record.돖.돛;
        return calibration;
    }

    /// <summary>
    /// The explicit cast selects the serial overload that reads the equipment Type from the record
    /// instead of fixing it.
    /// </summary>
    private static VehicleSensorPaired 덷(SensorPaired record) => new VehicleSensorPaired
    {
        SensorSerialNumber = 덷((global::덷.ExtendedSerialNumber)record.aag),
        SensorApprovalNumber = record.aah.aaf,
        SensorPairingDate = record.aai.돛
    };

    private static VehicleSensorPaired 덷(돛.VuSensorPairedRecord record) => new VehicleSensorPaired
    {
        SensorSerialNumber = 덷((global::덷.ExtendedSerialNumber)record.qw),
        SensorApprovalNumber = record.qx.qv,
        SensorPairingDate = record.qy.돛
    };

    /// <summary>
    /// Same cast as for paired sensors. The approval number is stored as the ToString text of qt.
    /// </summary>
    private static VehicleSensorExternalGNSSCoupled 덷(돛.VuSensorExternalGnssCoupledRecord record) => new VehicleSensorExternalGNSSCoupled
    {
        SensorCoupled = 덷((global::덷.ExtendedSerialNumber)record.qs),
        SensorApprovalNumber = record.qt.ToString(),
        SensorCouplingDate = record.qu.돛
    };

    /// <summary>
    /// Overwrites the vehicle's technical identification from whichever of akl, akm and akn are
    /// present. They are applied in that order, so when more than one exists the last non-null
    /// source, akn, wins. Only akn supplies the digital map version from the record; the other two
    /// take it from d.hb.돉(). akl also sets VehicleAbility to 0.
    /// </summary>
    private static void 돏(Vehicle vehicle, 뎯 download)
    {
        if (download.akl != null)
        {
            vehicle.VehicleData.TechnicalData.Identification.ManufacturerName = download.akl.Identification.zx.us;
            vehicle.VehicleData.TechnicalData.Identification.ManufacturerAddress = download.akl.Identification.zy.ux;
            vehicle.VehicleData.TechnicalData.Identification.VehiclePartNumber = download.akl.Identification.zz.zn;
            // Casting to the namespace-level ExtendedSerialNumber selects the overload that fixes
            // Type to byte.MaxValue for the vehicle serial.
            vehicle.VehicleData.TechnicalData.Identification.VehicleSerialNumber = 덷((ExtendedSerialNumber)download.akl.Identification.aaa);
            vehicle.VehicleData.TechnicalData.Identification.SoftwareIdentification.VehicleSoftwareVersion = download.akl.Identification.aab.zu.zt;
            vehicle.VehicleData.TechnicalData.Identification.SoftwareIdentification.VehicleSoftInstallationDate = download.akl.Identification.aab.zv.돛;
            vehicle.VehicleData.TechnicalData.Identification.VehicleManufacturingDate = download.akl.Identification.aac.돛;
            vehicle.VehicleData.TechnicalData.Identification.VehicleApprovalNumber = download.akl.Identification.aad.zw;
            vehicle.VehicleData.TechnicalData.Identification.VehicleGeneration = d.hb.뎚돛();
            vehicle.VehicleData.TechnicalData.Identification.VehicleAbility = 0;
            vehicle.VehicleData.TechnicalData.Identification.VehicleDigitalMapVersion = d.hb.돉();
        }

        if (download.akm != null)
        {
            // Each field re-reads IdentificationRecords.돛(). Only that one record is used, even if
            // the collection holds more than one.
            vehicle.VehicleData.TechnicalData.Identification.ManufacturerName = download.akm.IdentificationRecords.돛().rg.us;
            vehicle.VehicleData.TechnicalData.Identification.ManufacturerAddress = download.akm.IdentificationRecords.돛().rh.ux;
            vehicle.VehicleData.TechnicalData.Identification.VehiclePartNumber = download.akm.IdentificationRecords.돛().ri.zn;
            vehicle.VehicleData.TechnicalData.Identification.VehicleSerialNumber = 덷((ExtendedSerialNumber)download.akm.IdentificationRecords.돛().rj);
            vehicle.VehicleData.TechnicalData.Identification.SoftwareIdentification.VehicleSoftwareVersion = download.akm.IdentificationRecords.돛().rk.zu.zt;
            vehicle.VehicleData.TechnicalData.Identification.SoftwareIdentification.VehicleSoftInstallationDate = download.akm.IdentificationRecords.돛().rk.zv.돛;
            vehicle.VehicleData.TechnicalData.Identification.VehicleManufacturingDate = download.akm.IdentificationRecords.돛().rl.돛;
            vehicle.VehicleData.TechnicalData.Identification.VehicleApprovalNumber = download.akm.IdentificationRecords.돛().rm.rf;
            vehicle.VehicleData.TechnicalData.Identification.VehicleGeneration = d.hb.뎚돇();
            vehicle.VehicleData.TechnicalData.Identification.VehicleAbility = (VehicleAbility)download.akm.IdentificationRecords.돛().ro.rd;
            vehicle.VehicleData.TechnicalData.Identification.VehicleDigitalMapVersion = d.hb.돉();
        }

        if (download.akn != null)
        {
            vehicle.VehicleData.TechnicalData.Identification.ManufacturerName = download.akn.IdentificationRecords.돛().rp.us;
            vehicle.VehicleData.TechnicalData.Identification.ManufacturerAddress = download.akn.IdentificationRecords.돛().rq.ux;
            vehicle.VehicleData.TechnicalData.Identification.VehiclePartNumber = download.akn.IdentificationRecords.돛().rr.zn;
            vehicle.VehicleData.TechnicalData.Identification.VehicleSerialNumber = 덷((ExtendedSerialNumber)download.akn.IdentificationRecords.돛().rs);
            vehicle.VehicleData.TechnicalData.Identification.SoftwareIdentification.VehicleSoftwareVersion = download.akn.IdentificationRecords.돛().rt.zu.zt;
            vehicle.VehicleData.TechnicalData.Identification.SoftwareIdentification.VehicleSoftInstallationDate = download.akn.IdentificationRecords.돛().rt.zv.돛;
            vehicle.VehicleData.TechnicalData.Identification.VehicleManufacturingDate = download.akn.IdentificationRecords.돛().ru.돛;
            vehicle.VehicleData.TechnicalData.Identification.VehicleApprovalNumber = download.akn.IdentificationRecords.돛().rv.rf;
            vehicle.VehicleData.TechnicalData.Identification.VehicleGeneration = d.hb.뎚돇();
            vehicle.VehicleData.TechnicalData.Identification.VehicleAbility = (VehicleAbility)download.akn.IdentificationRecords.돛().rx.rd;
            vehicle.VehicleData.TechnicalData.Identification.VehicleDigitalMapVersion = download.akn.IdentificationRecords.돛().ry.re;
        }
    }

    /// <summary>The entry point under the name the readable import worker (ExportWorker) calls: VehicleDataMerger.MergeAsync.</summary>
    internal static Task MergeAsync(API_DATABASE database, mmConnection connection, Vehicle vehicle, 뎯 download) => 덷(database, connection, vehicle, download);

    /// <summary>
    /// Merges one download into a vehicle. Stored data is loaded first, and an empty VehicleData is
    /// created when nothing is stored, so every later step can assume it is not null.
    /// </summary>
    internal static async Task 덷(API_DATABASE database, mmConnection connection, Vehicle vehicle, 뎯 download)
    {
        vehicle.VehicleData = await database.VehicleLoadData(connection, vehicle.Identity);
        if (vehicle.VehicleData == null)
        {
            vehicle.VehicleData = new VehicleData();
        }

        // BuildVersion is set to 2 whatever value was loaded.
        vehicle.VehicleData.BuildVersion = 2;
        VehicleData vehicleData = vehicle.VehicleData;
        System.DateTime downloadTime = 덷(download);
        // The comparison is strict, so importing the same download again gives false. Example:
        // stored 10:00 and download 09:00 gives false, so identification and the last-download
        // time stay as they were.
        bool isNewer = downloadTime > vehicleData.LastVehicleDownload;
        if (isNewer)
        {
            vehicleData.LastVehicleDownload = downloadTime;
            덷(vehicle, download);

            // Technical data steps need both a newer download and at least one of the three
            // identification sources. A newer download without them still updates
            // LastVehicleDownload and runs the call at 653.
            bool hasTechnicalData = download.akl != null || download.akm != null || download.akn != null;
            if (hasTechnicalData)
            {
                돏(vehicle, download);
                돀(vehicle, download);
                뎚(vehicle, download);
                뎓(vehicle, download);
                덵(vehicle, download);
                돒(vehicle, download);
            }
        }

        // These steps run for older downloads too, so their records still reach the vehicle. The
        // last call receives isNewer, so that step can tell whether this download is the most
        // recent one.
        돎(vehicle, download);
        돛(vehicle, download);
        돇(vehicle, download);
        뎡(vehicle, download);
        뎜(vehicle, download);
        돖(vehicle, download);
        뎙(vehicle, download);
        덳(vehicle, download);
        뎛(vehicle, download);
        덷(vehicle, download, isNewer);
    }
}
