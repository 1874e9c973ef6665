/*
 * Loads and saves the company's metadata through `dbc`. Saving runs its read, change check and
 * write inside one transaction, then calls `ConfigUpdateSerial` only after commit, and only when
 * the country code or the sorted default regulations differ. The rest of the class passes
 * dashboard requests to `dbh`, filters time-ordered items by a window, builds regulation strings,
 * forwards report storage, and sets a message's stored state.
 */
using lornerex.NorvaBex.API.Interface;
using lornerex.MishmashDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace 돛
{
    /// <summary>
    /// Συλλογή store-level helper methods για το Core app.
    /// </summary>
    internal partial class 돝
    {
        /// <summary>
        /// Loads του company metadata (Name, CountryCode, Tax, Address, Phone, Email) με reload από τη βάση.
        /// </summary>
        public async Task<CompanyDetails?> CompanyLoadMetadata()
        {
            using mmConnection? conn = await dbc.OpenConnectionAsync();
            var company = await dbc.CompanyLoad(conn, dbc.CompanyID);
            // A null `DefaultRegulations` from the store comes back as an empty list, so callers
            // never receive a null list.
            return new CompanyDetails
            {
                Name = company.Name,
                CountryCode = company.CountryCode,
                TaxNumber = company.TaxNumber,
                VATNumber = company.VATNumber,
                Address = company.Address,
                Phone = company.Phone,
                Email = company.Email,
                DefaultRegulations = company.DefaultRegulations ?? new()
            };
        }

        /// <summary>
        /// Saves company metadata. Αν το CountryCode ή το default regulations άλλαξαν, ανεβάζει Config.Serial.
        /// </summary>
        public async Task CompanySaveMetadata(CompanyDetails details)
        {
            // Declared outside the using block so the serial update runs after the commit and
            // after the connection is disposed.
            bool shouldUpdateConfigSerial = false;
            using (mmConnection? conn = await dbc.OpenConnectionAsync())
            {
                await conn.BeginTransactionAsync();
                var company = await dbc.CompanyLoad(conn, dbc.CompanyID);
                // Null counts as an empty list here, and `RegulationsToString` maps null to empty
                // too. A stored null replaced by a null or empty list gives "" on both sides, so
                // there is no serial bump.
                var newDefaults = details.DefaultRegulations ?? new List<DriverRegulation>();
                // Both sides are sorted before comparing, so reordering the same regulations does
                // not count as a change. Only the date part of `Time` takes part in the
                // comparison.
                shouldUpdateConfigSerial =
                    company.CountryCode != details.CountryCode ||
                    RegulationsToString(company.DefaultRegulations) != RegulationsToString(newDefaults);
                company.Name = details.Name;
                company.CountryCode = details.CountryCode;
                company.TaxNumber = details.TaxNumber;
                company.VATNumber = details.VATNumber;
                // A null address is stored as a new empty `Address`, not as null.
                company.Address = details.Address ?? new Address();
                company.Phone = details.Phone;
                company.Email = details.Email;
                company.DefaultRegulations = newDefaults;
                await dbc.CompanySaveMetadata(conn, company);
                await conn.CommitAsync();
            }
            // If the save or the commit throws, this line is never reached, so the serial is not
            // bumped.
            if (shouldUpdateConfigSerial)
                await ConfigUpdateSerial();
        }

        /// <summary>
        /// Returns the <see cref="DashBoard"/> for <paramref name="date"/>.
        /// </summary>
        public async Task<DashBoard?> CompanyGetDashboard(DateTime date)
        {
            return await dbh.덷(date);
        }

        /// <summary>
        /// Ταξινομεί τα στοιχεία κατά χρόνο και κρατά όσα είναι μέσα στο διάστημα, μαζί με το πρώτο μετά το τέλος του.
        /// </summary>
        private static List<T> FilterByTime<T>(IEnumerable<T> items, Func<T, DateTime> timeOf, DateTime from, DateTime to)
        {
            // Sorts before filtering because the keep-first-after-end rule depends on time order.
            // `OrderBy` is stable for equal times.
            List<T> ordered = items.OrderBy(timeOf).ToList();
            // `DateTime.MinValue` means no bound. With both bounds unset, every item is returned,
            // sorted.
            if (from == DateTime.MinValue && to == DateTime.MinValue)
                return ordered;
            List<T> result = new List<T>();
            bool firstAfterTaken = false;
            foreach (T item in ordered)
            {
                DateTime time = timeOf(item);
                // Items exactly at `from` are kept, since only earlier ones are skipped.
                if (from != DateTime.MinValue && time < from)
                    continue;
                // The first item past `to` is kept and later ones are dropped. For example, times
                // 1,2,3,4,5 with from=2 and to=3 give 2,3,4.
                if (to != DateTime.MinValue && time > to)
                {
                    if (firstAfterTaken)
                        continue;
                    firstAfterTaken = true;
                }
                result.Add(item);
            }
            return result;
        }

        internal static string RegulationToString(DriverRegulation r)
        {
            // Joins the fields with 。 and formats `Time` as date only, so regulations that differ
            // only by time of day look the same.
            return $"{r.RegulationScope}。{r.RegulationName}。{r.TimeZoneID}。{r.Time:yyyyMMdd}";
        }

        static string RegulationsToString(IEnumerable<DriverRegulation>? regs)
        {
            // Entries use the same format as `RegulationToString`. `Time` is not a sort key, so
            // entries equal in scope, name and zone keep their input order.
            return string.Join("。",
                (regs ?? new List<DriverRegulation>())
                    .OrderBy(r => r.RegulationScope)
                    .ThenBy(r => r.RegulationName)
                    .ThenBy(r => r.TimeZoneID)
                    .Select(r => $"{r.RegulationScope}。{r.RegulationName}。{r.TimeZoneID}。{r.Time:yyyyMMdd}"));
        }

        internal async Task ReportHtmlStore(string sRequestHash, string sReportHtml, API_ReportBuild_Request 요청)
        {
            // Forwards the hash and the request's vehicles, drivers, recipients and templates to
            // the other overload.
            await ReportHtmlStore(sRequestHash, 요청.Vehicles, 요청.Drivers, 요청.Recipients, 요청.Templates);
        }

        internal async Task MessageStoreState(API_MessageSetState_Request set)
        {
            var mensagem = await dbm.MessageLoad(set.MessageID);
            // A missing `State` becomes the enum's default value, which is then saved.
            MessageState state = set.State.GetValueOrDefault();
            mensagem.State = state;
            switch (state)
            {
                // Both sent states replace `_time` only when a new time is given, and always clear
                // `Data`.
                case MessageState.MessageSentScheduled:
                    {
                        if (set.TimeToDownloadSet.HasValue)
                            mensagem._time = set.TimeToDownloadSet.Value;
                        mensagem.Data = null;
                        break;
                    }
                case MessageState.MessageSentOnce:
                    {
                        if (set.TimeToDownloadSet.HasValue)
                            mensagem._time = set.TimeToDownloadSet.Value;
                        mensagem.Data = null;
                        break;
                    }
            }
            // Reading by the recipient clears `Data`. The other states not handled above keep it.
            if (state == MessageState.MessageReadRecipient && mensagem.Data != null)
            {
                mensagem.Data = null;
            }
            await dbm.MessageSave(mensagem.ID, mensagem);
        }

    }
}
