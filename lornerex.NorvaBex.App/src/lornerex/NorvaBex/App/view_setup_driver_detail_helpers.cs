/*
 * Filter predicates and law-code helpers shared by the sidebar and the content pane. Each
 * predicate tests one filter against the shared exclusion sets or the date interval. FilterPasses
 * chains the predicates, and ApplyFilters runs that chain over the loaded messages.
 */
#nullable disable

using System;
using System.Linq;
using System.Collections.Generic;
using a;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.App;

namespace lornerex.NorvaBex.App
{
    internal partial class view_setup_driver_detail
    {
        // -------- Filtering ------------------------------------------------

        private bool FilterPassesDate(Message m)
        {
            // Keeps messages that overlap the range; a message ending exactly at DateFrom or
            // starting exactly at DateTo is dropped. An unset time (MinValue) skips its test, so a
            // message with neither time always passes. Example: with a range of 10:00 to 12:00, a
            // message from 09:00 to 10:00 is out and one from 11:59 to 13:00 is in.
            if (messageDateInterval is null)
            {
                return true;
            }
            if (m.TimeEnd != DateTime.MinValue && m.TimeEnd <= messageDateInterval.Value.DateFrom)
            {
                return false;
            }
            if (m.TimeBegin != DateTime.MinValue && m.TimeBegin >= messageDateInterval.Value.DateTo)
            {
                return false;
            }
            return true;
        }

        private bool FilterPassesLaw(Message m) => !selectedLaws.Contains(LawCode(m));
        private bool FilterPassesClass(Message m) => !selectedClasses.Contains(m.Class);
        private bool FilterPassesSeverity(Message m) => !selectedSeverities.Contains(m.Severity);
        private bool FilterPassesChecked(Message m) => showCheckedMessages || !IsChecked(m);

        private bool FilterPasses(Message m)
            => FilterPassesDate(m)
                && FilterPassesLaw(m)
                && FilterPassesClass(m)
                && FilterPassesSeverity(m)
                && FilterPassesChecked(m);

        /// <summary>
        /// Used for the sidebar's checked count, whose input already passes the date, law and class
        /// filters.
        /// </summary>
        private bool CountsAsChecked(Message m) => FilterPassesSeverity(m) && IsChecked(m);

        private IEnumerable<Message> ApplyFilters()
            => messages.Where(FilterPasses);

        // -------- Law codes ------------------------------------------------

        private static string LawCode(Message m)
        {
            // Messages without a legal reference or law code share one fallback key.
            return m.LegalReference?.LawCode ?? nj.쮲();
        }

        /// <summary>
        /// Codes of length zero get a fixed label; other codes go to the law-code localizer.
        /// </summary>
        private static string FormatLaw(string lawCode)
        {
            if (lawCode.Length <= 0)
            {
                return lornerex.NorvaBex.App.view_setup_driver_detail.loc_LawEmpty.GetText();
            }
            return locMessages.LocalizeLawCode(lawCode, null);
        }
    }
}
