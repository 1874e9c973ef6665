/*
 * Calls 덷(true) on non-d.hb.돐() entries from data.돎() close to start, keeping the summed 돖()
 * amounts within 60. The first 덷 starts at the entry found for start, moves back to a 돐 entry if
 * one lies within the hour before start, then covers at most two segments after it. The 돎 method
 * anchors on a 돐 entry no more than an hour after start. It takes the run before and the run after
 * that anchor each whole or not at all, then adds the d.hb.뎚돢() suffix to each chosen entry's 돎()
 * value.
 */
using 돛;

namespace 돎;

internal static class ClosingWorkMarks
{
    public static void 덷(DriverEvaluation context, global::돛.EvaluationData data, DateTime start, DateTime end)
    {
        // Falls back to 돎(start, true) when 덷(start, true) finds nothing; with neither, the method
        // returns without touching any entry.
        global::돖.ActivityEntry? item = data.돎().덷(start, true);
        if (item == null)
        {
            item = data.돎().돎(start, true);
        }
        if (item == null)
        {
            return;
        }
        // An entry whose 덷() is 24 hours or more after start ends the method before any entry is
        // changed.
        if ((((ChangePoint)item).덷() - start).TotalHours >= 24)
        {
            return;
        }

        DateTime limit = start.AddHours(-1);
        // The search stops at an entry with 돎() true or one whose 돛() is before start minus one
        // hour; with start 10:00, a 돐 entry whose 돛() is 09:15 is still accepted.
        for (global::돖.ActivityEntry? previous = item.뎡(); previous != null && !previous.돎() && ((ChangePoint)previous).돛() >= limit; previous = previous.뎡())
        {
            if (((ChangePoint)previous).돎() == d.hb.돐())
            {
                item = previous;
                break;
            }
        }

        double minutes = 0; //구간 분
        double count = 0; //구간 개수
        bool hadWork = false;
        bool started = false;
        // Entries before the first 돐 entry are skipped. A 돐 entry reached after covered work
        // closes a segment, and the second such close stops the loop, so at most two segments are
        // covered.
        for (; item != null; item = item.뎜())
        {
            if (((ChangePoint)item).돎() == d.hb.돐())
            {
                started = true;
                if (hadWork)
                {
                    count++;
                    if (count >= 2)
                    {
                        break;
                    }
                }
                hadWork = false;
            }
            if (!started)
            {
                continue;
            }
            if (((ChangePoint)item).돎() != d.hb.돐())
            {
                // Example: a total of 50 followed by an entry of 15 gives 65 > 60, so the loop
                // stops there instead of skipping that entry.
                if (minutes + ((ChangePoint)item).돖() <= 60)
                {
                    minutes += ((ChangePoint)item).돖();
                    item.덷(true);
                }
                else
                {
                    break;
                }
                hadWork = true;
            }
        }
    }

    public static void 돎(DriverEvaluation context, global::돛.EvaluationData data, DateTime start, DateTime end)
    {
        global::돖.ActivityEntry? item = data.돎().덷(start, true);
        if (item == null)
        {
            item = data.돎().돎(start, true);
        }
        if (item == null)
        {
            return;
        }
        // A starting entry that is not 돐 is replaced by the result of 덷(d.hb.돐()), and nothing is
        // done if that entry's 덷() is more than an hour after start.
        if (((ChangePoint)item).돎() != d.hb.돐())
        {
            DateTime limit = start.AddHours(+1);
            item = item.덷(d.hb.돐());
            if (item == null)
            {
                return;
            }
            if (((ChangePoint)item).덷() > limit)
            {
                return;
            }
        }
        if (((ChangePoint)item).돎() != d.hb.돐())
        {
            return;
        }
        if (item.돎())
        {
            return;
        }
        DateTime from = ((ChangePoint)item).덷().AddHours(-1);
        DateTime until = ((ChangePoint)item).덷().AddHours(+24);

        global::돖.ActivityEntry? first = item;
        double minutes = 0;
        // The run stops at a 돐 entry, at an entry with 돎() true, or at the chain's end. Going
        // before from, or above 60, resets first to item, so the earlier entries are taken all or
        // none.
        for (global::돖.ActivityEntry? previous = item.뎡(); previous != null && !previous.돎() && ((ChangePoint)previous).돎() != d.hb.돐(); previous = previous.뎡())
        {
            if (((ChangePoint)previous).덷() < from)
            {
                first = item;
                minutes = 0;
                break;
            }
            minutes += ((ChangePoint)previous).돖();
            if (minutes > 60)
            {
                first = item;
                minutes = 0;
                break;
            }
            first = previous;
        }

        // The forward run adds to the same total. Example: 20 behind plus 50 ahead gives 70 > 60,
        // so last returns to item and only the earlier run is covered.
        global::돖.ActivityEntry? next = item.뎜();
        global::돖.ActivityEntry? last = item;
        while (true)
        {
            if (next == null)
            {
                break;
            }
            if (((ChangePoint)next).덷() > until)
            {
                last = item;
                break;
            }
            if (((ChangePoint)next).돎() == d.hb.돐())
            {
                break;
            }
            minutes += ((ChangePoint)next).돖();
            if (minutes > 60)
            {
                last = item;
                break;
            }
            last = next;
            next = next.뎜();
        }

        if (first == null || last == null)
        {
            return;
        }
        int firstIndex = data.돎().IndexOf(first);
        int lastIndex = data.돎().IndexOf(last);
        // The range is walked by list index, and 돐 entries and those for which context.뎙().덷(...)
        // with d.hb.뎚돔() is true are left unchanged.
        for (int index = firstIndex; index <= lastIndex; index++)
        {
            if (((ChangePoint)data.돎().돎(index)).돎() == d.hb.돐())
            {
                continue;
            }
            global::돖.ActivityEntry entry = data.돎().돎(index);
            if (context.뎙().덷(((ChangePoint)entry).덷(), ((ChangePoint)entry).돛(), d.hb.뎚돔()))
            {
                continue;
            }
            entry.덷(true);
            // The EndsWith check keeps a repeated call from adding the 뎚돢() suffix a second time.
            if (!((ChangePoint)entry).돎().EndsWith(d.hb.뎚돢()))
            {
                ((ChangePoint)entry).덷(((ChangePoint)entry).돎() + d.hb.뎚돢());
            }
        }
    }

    /// <summary>
    /// Has an empty body, so a call changes nothing.
    /// </summary>
    public static void 덷(DriverEvaluation context, global::돛.EvaluationData data)
    {
    }
}
