using System.Collections.Concurrent;
using System.Collections.Generic;
using lornerex.NorvaBex.API.Interface;

namespace 돛
{
    /// <summary>
    /// The report requests waiting for the report queue worker (ReportQueueWorker), first in first out.
    /// </summary>
    internal class PendingReportRequests
    {
        private readonly ConcurrentQueue<QueuedReportRequest> requests = new();

        public int 덷() => requests.Count;

        public void 덷(string company, string user, string token, string requestId, string reportId, List<ReportParam> parameters)
            => requests.Enqueue(new QueuedReportRequest(company, user, token, requestId, reportId, parameters));

        /// <summary>The oldest waiting request, or null when none waits.</summary>
        public QueuedReportRequest 돎() => requests.TryDequeue(out var request) ? request : null;
    }

    /// <summary>
    /// One queued report request: the company and user it is built for (the results are listed
    /// per both), the API token the report reads its data with, the request and report IDs and
    /// the report's parameters.
    /// </summary>
    internal class QueuedReportRequest(string company, string user, string token, string requestId, string reportId, List<ReportParam> parameters)
    {
        public string 돛() => company;
        public string 돇() => user;
        public string 돎() => token;
        public string 돖() => requestId;
        public string 뎜() => reportId;
        public List<ReportParam> 뎡() => parameters;
    }
}
