/*
 * Builds the detail panel for the selected message and lets the user step through the message
 * list. ShowMessageInfo clears messageDetail and then adds the message's info rows. It adds a
 * summary of activity, rest and break time over the message's time span, and the citations with
 * one button per cited source. ActivityStats builds that summary from the regulation evaluation
 * whose period matches the message. The GetLocText overloads turn state and severity into
 * localized text, and Info_Prev and Info_Next move selectedMessageIndex by one before calling
 * SelectMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using SkiaSharp;

namespace ShellPages;

// The message part of the page ShellPages.DriverDetailPage (its other parts: DriverDetailPage.Toolbar.cs, DriverDetailPage.Texts.cs, DriverDetailPage.Actions.cs,
// DriverDetailPage.cs with its constructor and fields, DriverDetailPage.Loading.cs).
internal partial class DriverDetailPage
{
    /// <summary>
    /// Lists activity totals first and rest totals after them. A null source skips its part, so two
    /// nulls give an empty list. Activities are summed over tb to te, zero totals are dropped, and
    /// the rest are sorted longest first: driving 3h, rest 0 and work 1h yield driving, then work.
    /// </summary>
    private static List<(string Label, TimeSpan Value, SKColor Color)> ActivityStats(DriverActivities activities, DriverRegulationEvaluation evaluation, DateTime tb, DateTime te)
    {
        var stats = new List<(string, TimeSpan, SKColor)>();

        if (activities is not null)
        {
            var activity_items = activities.Sum(tb, te).Where(a => a.Value > TimeSpan.Zero).OrderByDescending(a => a.Value);
            foreach (var kvp in activity_items)
            {
                // label = lornerex.NorvaBex.App.GUI2.Localization_Extensions.ToLocalString(kvp.Key), value = kvp.Value, color = lornerex.NorvaBex.App.GUI2.Localization_Extensions.LegendColor(kvp.Key)
                stats.Add((lornerex.NorvaBex.App.GUI2.Localization_Extensions.ToLocalString(kvp.Key), kvp.Value, lornerex.NorvaBex.App.GUI2.Localization_Extensions.LegendColor(kvp.Key)));
            }
        }

        if (evaluation is not null)
        {
            System.TimeSpan d_sb = System.TimeSpan.Zero;
            foreach (var sb in evaluation.SafetyRestsInternal.Items)
            {
                d_sb += Overlap((DateTime)sb.TimeBegin, (DateTime)sb.TimeEnd, tb, te);
            }

            System.TimeSpan d_wr = System.TimeSpan.Zero;
            System.TimeSpan d_dr = System.TimeSpan.Zero;
            foreach (var wr in evaluation.WeeklyRestsInternal.Items)
            {
                // Each item adds to the weekly total when IsWeekRest is set and to the other rest
                // total otherwise, so no item is counted twice.
                if (wr.IsWeekRest)
                    d_wr += Overlap((DateTime)wr.TimeBegin, (DateTime)wr.TimeEnd, tb, te);
                else
                    d_dr += Overlap((DateTime)wr.TimeBegin, (DateTime)wr.TimeEnd, tb, te);
            }

            // A rest row is added only when its total is positive, in the fixed order weekly,
            // other rest, safety breaks.
            if (d_wr > System.TimeSpan.Zero)
                stats.Add((locMessageClasses.WeeklyRest.GetText(), d_wr, SKColors.Blue));

            if (d_dr > System.TimeSpan.Zero)
                stats.Add((쮆.GetText(), d_dr, SKColors.Blue));

            if (d_sb > System.TimeSpan.Zero)
                stats.Add((locMessageClasses.SafetyBreaks.GetText(), d_sb, SKColors.Green));
        }

        return stats;
    }

    /// <summary>
    /// Only Ignored and Confirmed have their own texts; every other state gets the default text.
    /// </summary>
    internal static string GetLocText(MessageState status)
    {
        var s = "";

        switch (status)
        {
            case MessageState.Ignored:
                s = 쮕.GetText();
                break;
            case MessageState.Confirmed:
                s = 쯭.GetText();
                break;
            default:
                s = 쮱.GetText();
                break;
        }

        return s;
    }

    /// <summary>
    /// Any value besides the four named severities gets the default text.
    /// </summary>
    internal static string GetLocText(MessageSeverity status)
    {
        var s = "";

        switch (status)
        {
            case MessageSeverity.Note:
                s = 쮐.GetText();
                break;
            case MessageSeverity.Warning:
                s = 쯗.GetText();
                break;
            case MessageSeverity.Error:
                s = 쯋.GetText();
                break;
            case MessageSeverity.Fatal:
                s = 쮭.GetText();
                break;
            default:
                s = 쯃.GetText();
                break;
        }

        return s;
    }


    private void ShowMessageInfo()
    {
        // Clearing first makes each call rebuild the panel instead of appending to the previous
        // message's sections; with no current message only one placeholder line is shown.
        messageDetail.Clear();
        var m = currentMessage;

        if (m is null)
        {
            global::쯒.쯨.AddTextLine(messageDetail, 쯩.GetText(), null, false);
            return;
        }

        var ti = new Messages.InfoTableInfo();
        // The archive, edit, restore and anonymize actions are wired only when showsExport is false;
        // otherwise the table is shown without them.
        if (!showsExport)
        {
            ti.ArchiveAsync = Archive;
            ti.EditAsync = Edit;
            ti.RestoreAsync = Restore;
            ti.AnonymizeAsync = Anonymize;
        }
        Messages.FillRows(messageDetail, m, ti);

        // The summary needs both ends of the span, so it is skipped when either end is
        // DateTime.MinValue.
        if (m.TimeBegin != DateTime.MinValue && m.TimeEnd != DateTime.MinValue)
        {
            var d_evaluation = driver?.Evaluation?.RegulationEvaluations?.FirstOrDefault(e => e.PeriodName == m.TimePeriod);
            // Without a matching evaluation, the default data source's activities are used, but
            // d_evaluation stays null, so the summary then has activity rows and no rest rows.
            var d_activities = d_evaluation?.ActivitiesInternal ?? GetDefaultDataSource()?.ActivitiesInternal;
            var stats = ActivityStats(d_activities, d_evaluation, m.TimeBegin, m.TimeEnd);
            // The header is added only with at least one row, so an empty summary leaves no bare
            // header.
            if (stats.Count > 0)
            {
                global::쯒.쯨.AddHeaderLine(messageDetail, 쮏.GetText());
                var t = global::쯒.쯨.AddRecordList(messageDetail);
                foreach (var (label, value, color) in stats)
                {
                    global::쯒.쯨.AddRecord(t, label, value.ToSmartString(true, 72), color);
                }
            }
        }

        var citations = locMessageHelp.Citations(m.MessageID, null);
        if (citations.Count > 0)
        {
            global::쯒.쯨.AddHeaderLine(messageDetail, 쯹.GetText());
            var t = global::쯒.쯨.AddRecordList(messageDetail);
            foreach (var c in citations)
            {
                global::쯒.쯨.AddTextLine(t, c.Provision, Theme.GridFontColor, false);
                global::쯒.쯨.AddTextLine(t, c.Text, null, true);
            }

            // Citations without a SourceId share a single line, added once after all citation
            // texts.
            if (citations.Any(c => string.IsNullOrEmpty(c.SourceId)))
            {
                global::쯒.쯨.AddTextLine(t, 쮧.GetText(), null, false);
            }

            // Grouping by SourceId gives one button per distinct source, labeled with the
            // SourceName of the group's first citation; each lambda captures its own sid, so each
            // button opens its own source.
            foreach (var sg in citations.Where(c => !string.IsNullOrEmpty(c.SourceId)).GroupBy(c => c.SourceId))
            {
                var t1 = t;
                var sid = sg.Key;
                var c1 = sg.First();
                global::쯒.쯨.쯒(t1, 쮋.GetText(null, new List<bbLocParam> { bbLocParam.Text(c1.SourceName) }), (uiButton b) =>
                {
                    ShowRegulationSource(sid);
                }, false, false, false, true);
            }
        }
    }


    /// <summary>
    /// back
    /// </summary>
    void Info_Prev(uiButton c)
    {
        // Moves only while an earlier message exists, so the index stays within messages.
        if (selectedMessageIndex > 0)
        {
            selectedMessageIndex--;
            SelectMessage(messages[selectedMessageIndex]);
        }
    }

    /// <summary>
    /// forward
    /// </summary>
    void Info_Next(uiButton c)
    {
        // At the last message nothing happens, so the index never passes messages.Count - 1; an
        // empty list leaves it unchanged too.
        if (selectedMessageIndex < messages.Count - 1)
        {
            selectedMessageIndex++;
            SelectMessage(messages[selectedMessageIndex]);
        }
    }
}
