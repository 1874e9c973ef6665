/*
 * Builds a per-vehicle report of driving recorded in the driver slot while no card was inserted.
 * GetReportInfo describes the report and declares its parameters. Build first requires both dates
 * and prepared parameters; otherwise it renders only a parameter page and returns. When ready, it
 * resolves the vehicle list and loads each vehicle through the API. It turns that vehicle's
 * activities into clipped, merged periods with Periods and writes a block for each vehicle that
 * has any, or a no-records line if none did.
 */
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.Core.Reports;

/// <summary>
/// Driving without a driver card: the periods a vehicle unit recorded driving in the driver slot
/// with no card inserted, per vehicle over the interval (the company report embeds it).
/// </summary>
public class rep_DrivingWithoutCard_00 : rep_Base
{
    static readonly bbLoc LOC_Name = new("rep_DrivingWithoutCard_00.Name", "Driving without card", bbLocalizationPriority.High, "Jízda bez karty");
    static readonly bbLoc LOC_Description = new("rep_DrivingWithoutCard_00.Description", "Periods a vehicle was driven with no driver card in the driver slot.", bbLocalizationPriority.High, "Úseky, kdy vozidlo jelo bez karty řidiče ve slotu řidiče.");
    static readonly bbLoc LOC_ThFrom = new("rep_DrivingWithoutCard_00.Th.From", "From", bbLocalizationPriority.High, "Od");
    static readonly bbLoc LOC_ThTo = new("rep_DrivingWithoutCard_00.Th.To", "Until", bbLocalizationPriority.High, "Do");
    static readonly bbLoc LOC_ThDuration = new("rep_DrivingWithoutCard_00.Th.Duration", "Duration", bbLocalizationPriority.High, "Trvání");
    static readonly bbLoc LOC_ThTotal = new("rep_DrivingWithoutCard_00.Th.Total", "Total", bbLocalizationPriority.High, "Celkem");

    /// <summary>
    /// These are set only when both dates are filled. Otherwise they keep their defaults, and the
    /// parameter page shows no interval.
    /// </summary>
    private DateTime timeBegin;
    private DateTime timeEnd;

    public override ReportInfo GetReportInfo(string? language = null)
    {
        var ri = new ReportInfo();
        ri.ID = rep.rep_DrivingWithoutCard_00;
        GRP_FIREMNI_VYKAZY(ri, language);
        ri.SortOrder = 40;
        ri.Name = LOC_Name.GetText(language);
        ri.Description = LOC_Description.GetText(language);
        // Every parameter is declared with an empty value. Build reads them later through P and
        // P_FILLED.
        ri.Parameters.Add(new ReportParam { Name = PRM_TIME_ZONE, Description = "Time zone", ParseType = ReportParamParseType.String, Value = "" });
        ri.Parameters.Add(new ReportParam { Name = PRM_LANGUAGE, Description = "Language", ParseType = ReportParamParseType.String, Value = "" });
        ri.Parameters.Add(new ReportParam { Name = PRM_VEHICLES, Description = "Vehicles", ParseType = ReportParamParseType.String, Value = "" });
        ri.Parameters.Add(new ReportParam { Name = PRM_FROM_DATE, Description = "From date", ParseType = ReportParamParseType.Date, Value = "" });
        ri.Parameters.Add(new ReportParam { Name = PRM_TO_DATE, Description = "To date", ParseType = ReportParamParseType.Date, Value = "" });
        return ri;
    }

    public override async Task Build(Reporter reporter)
    {
        // Both dates are needed. IsParamsPrepared is checked too, so a filled interval still leads
        // to the parameter page when it is false.
        bool isPrepared = P_FILLED(PRM_FROM_DATE) && P_FILLED(PRM_TO_DATE);
        if (isPrepared)
        {
            timeBegin = P_UTC_TIME_BEGIN();
            timeEnd = P_UTC_TIME_END();
        }
        if (!isPrepared || !IsParamsPrepared)
        {
            IsParamsView = true;
            var page = reporter.AddDocumentA4(TAG_CONTENT, 10f);
            page.Name = L(LOC_Name);
            var c = WriteHeader(page, CompanyName, L(LOC_Name), false).Cursor;
            c.Move(0f, 4f);
            WriteTimeZoneParamRow(c);
            // The interval row gets null when the dates are missing. The update button is offered
            // only once the dates are present.
            WriteParamRow(c, L(LOC_ParamInterval), isPrepared ? FMT_INTERVAL(timeBegin, timeEnd) : null, CLICK_INTERVAL, 0f, true);
            WriteParamRow(c, L(LOC_ParamVehicles), VehiclesRowText(), PRM_VEHICLES, 0f, false);
            if (isPrepared) WriteUpdateButton(c);
            WriteFooter(page, rep.rep_DrivingWithoutCard_00);
            SetReportCaption(L(LOC_Name), "", false);
            return;
        }

        var doc = reporter.AddDocumentA4(TAG_CONTENT, 10f);
        doc.Name = L(LOC_Name);
        WriteTitleHeader(doc, CompanyName, L(LOC_Name), GetVehiclesDescriptionForCaption(), timeBegin, timeEnd, [(TIME_ZONE_SHORT(timeBegin), null)]);
        WriteFooter(doc, rep.rep_DrivingWithoutCard_00);

        // Vehicles are loaded and awaited one after another, so progress follows the list index.
        // With three vehicles, the calls report indices 0, 1 and 2 against a count of 3.
        var identities = await VehicleIdentities();
        bool any = false;
        for (int i = 0; i < identities.Count; i++)
        {
            ReportProgress(identities[i], i, identities.Count);
            var vehicle = (await API.VehicleLoad(new API_VehicleLoad_Request { Token = Token, VehicleIdentity = identities[i], Data = true })).Vehicle;
            // A vehicle that fails to load or has no data is skipped without any line in the
            // report.
            if (vehicle?.VehicleData == null) continue;
            var periods = Periods(vehicle.VehicleData.DriverActivitiesInternal, timeBegin, timeEnd);
            if (periods.Count == 0) continue;
            // !any is true only for the first vehicle actually written, so skipped vehicles do not
            // affect the separator.
            WriteVehicle(doc, vehicle, periods, !any);
            any = true;
        }
        if (!any) WriteNoRecords(doc);
        SetReportCaption(L(LOC_Name), GetVehiclesDescriptionForCaption());
    }

    /// <summary>The vehicles the VEHICLES parameter names; all vehicles of the company when it is empty.</summary>
    private async Task<List<string>> VehicleIdentities()
    {
        // Entries are split on semicolons and empty pieces are dropped, so "A;;B;" yields A and B.
        // A missing parameter is treated as an empty one.
        var named = (P(PRM_VEHICLES) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();
        if (named.Count > 0) return named;
        var dashboard = (await API.DashBoardLoad(new API_DashBoardLoad_Request { Token = Token })).Dashboard;
        // Archived vehicles are left out. A missing dashboard or vehicle list gives an empty list,
        // which leads Build to the no-records line.
        return dashboard?.Vehicles?.Where(v => !v.Archived).Select(v => v.Identity).ToList() ?? new List<string>();
    }

    /// <summary>
    /// Driving in the driver slot with no card inserted, cut to the interval: each activity lasts
    /// until the next change of the slot; the last one is left open and not counted.
    /// </summary>
    internal static List<(DateTime Begin, DateTime End)> Periods(VehicleActivities activities, DateTime begin, DateTime end)
    {
        var result = new List<(DateTime Begin, DateTime End)>();
        // Only driver-slot entries are kept, so a change in another slot never ends a period. The
        // list is taken in the order the sorted call returns it.
        var sorted = activities.GetSortedActivities().Where(a => a.Activity.Slot == VehicleActivitySlot.Driver).ToList();
        // The loop stops one short of the end because each activity ends at the next entry's time.
        // Fewer than two entries give an empty result.
        for (int i = 0; i + 1 < sorted.Count; i++)
        {
            var activity = sorted[i].Activity;
            if (activity.CardState == VehicleActivityCardState.Inserted) continue;
            // Three type values count as driving. Any other type is skipped even when no card is
            // inserted.
            if (activity.Type != VehicleActivityType.Drive && activity.Type != VehicleActivityType.Driving && activity.Type != VehicleActivityType.DRI) continue;
            DateTime from = sorted[i].Time;
            DateTime to = sorted[i + 1].Time;
            // Clipping example: an activity from 07:30 to 09:00 with the interval starting at
            // 08:00 yields 08:00 to 09:00. An activity wholly outside the interval ends with to <=
            // from and is dropped.
            if (from < begin) from = begin;
            if (to > end) to = end;
            if (to <= from) continue;
            // A change that keeps driving without a card continues the same period.
            if (result.Count > 0 && result[^1].End == from) result[^1] = (result[^1].Begin, to);
            else result.Add((from, to));
        }
        return result;
    }

    private void WriteVehicle(Document doc, Vehicle vehicle, List<(DateTime Begin, DateTime End)> periods, bool isFirst)
    {
        WriteDriverSeparator(doc, isFirst);
        var c = doc.Cursor;
        c.Font = FontBold;
        // The registration number is used when it is non-empty; otherwise the vehicle identity is
        // shown.
        c.WriteLine(vehicle.Identification?.VehicleRegistrationNumber is { Length: > 0 } plate ? plate : vehicle.Identity, null, 100f);
        c.Font = FontSmall;
        // The column widths 35, 35 and 30 match the rows below. The total label spans 70 so that
        // its duration lines up under the duration column.
        c.Write(L(LOC_ThFrom), null, 35f);
        c.Write(L(LOC_ThTo), null, 35f);
        c.WriteLine(L(LOC_ThDuration), null, 30f);
        c.Font = FontNormal;
        var total = TimeSpan.Zero;
        foreach (var (from, to) in periods)
        {
            c.Write(FMT(from, DateTimeFmt.YMDHM), null, 35f);
            c.Write(FMT(to, DateTimeFmt.YMDHM), null, 35f);
            c.WriteLine(Duration(to - from), null, 30f);
            // The total sums the periods after clipping and merging, so it never counts time
            // outside the interval.
            total += to - from;
        }
        c.Font = FontBold;
        c.Write(L(LOC_ThTotal), null, 70f);
        c.WriteLine(Duration(total), null, 30f);
    }

    /// <summary>
    /// Hours are total hours truncated and not capped at 24, and minutes are the remainder, with
    /// seconds dropped. For example, 26 hours 5 minutes prints 26:05 and 90 seconds prints 0:01.
    /// </summary>
    private static string Duration(TimeSpan span) => $"{(int)span.TotalHours}:{span.Minutes:00}";
}
