using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using lornerex.NorvaBex.API.Interface;

namespace 돛
{
    /// <summary>
    /// The built reports of the report queue worker (ReportQueueWorker): under the store folder,
    /// one folder per company and user holds each report's file and its result record
    /// (RequestID.json beside RequestID.pdf).
    /// </summary>
    internal class BuiltReports(string storeName)
    {
        private readonly ConcurrentDictionary<string, string> folders = new(StringComparer.Ordinal);

        private string Folder(string company, string user) => Path.Combine(storeName, "Reports", company ?? "", user ?? "");

        /// <summary>A new result record for a request, with the file name the report is written to.</summary>
        public Task<ReportResult> 덷(string company, string user, string requestId, string reportId)
        {
            string folder = Folder(company, user);
            Directory.CreateDirectory(folder);
            folders[requestId] = folder;
            var result = new ReportResult
            {
                RequestID = requestId,
                Time = DateTime.UtcNow,
                State = ReportResultState.Processing,
                FullFileName = Path.Combine(folder, requestId + ".pdf"),
                ReportInfo = new ReportInfo { ID = reportId }
            };
            return Task.FromResult(result);
        }

        /// <summary>Stores the result record (again), replacing the earlier one of the same request.</summary>
        public async Task 덷(ReportResult result)
        {
            string folder = folders.TryGetValue(result.RequestID, out var f) ? f : Path.GetDirectoryName(result.FullFileName);
            Directory.CreateDirectory(folder);
            await File.WriteAllTextAsync(Path.Combine(folder, result.RequestID + ".json"), JsonSerializer.Serialize(result));
        }

        /// <summary>The results of a company and user from the last given days, newest first.</summary>
        public async Task<List<ReportResult>> 덷(string company, string user, int days)
        {
            var results = new List<ReportResult>();
            string folder = Folder(company, user);
            if (!Directory.Exists(folder)) return results;
            DateTime since = DateTime.UtcNow.AddDays(-days);
            foreach (string file in Directory.GetFiles(folder, "*.json"))
            {
                var result = JsonSerializer.Deserialize<ReportResult>(await File.ReadAllTextAsync(file));
                if (result != null && result.Time >= since) results.Add(result);
            }
            return results.OrderByDescending(r => r.Time).ToList();
        }
    }
}
