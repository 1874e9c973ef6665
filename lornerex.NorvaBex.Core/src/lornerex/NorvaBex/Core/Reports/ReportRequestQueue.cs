/*
 * Keeps pending report requests in a list guarded by one lock. Enqueue stamps each request with
 * the current UTC time, adds it and re-sorts the list, and Dequeue removes the earliest, so
 * requests come out in creation order.
 */
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.Core.Reports
{
    internal class ReportRequestQueue
    {
        private object syncRoot = new object();
        private List<ReportRequest> requests = new List<ReportRequest>();

        internal void Enqueue(string 요청내역, string 리포트방식, string 리포트형식, string 요청서비스, string 요청사번, List<ReportParam> 리포트변수)
        {
            lock (syncRoot)
            {
                var request =
                    new ReportRequest
                    {
                        CreatedAt = DateTime.UtcNow,
                        RequestDetail = 요청내역,
                        ReportMethod = 리포트방식,
                        ReportFormat = 리포트형식,
                        RequestService = 요청서비스,
                        RequesterId = 요청사번,
                        Parameters = 리포트변수
                    };
                requests.Add(request);
                // Re-sorting after each add keeps the oldest request at index 0; List.Sort is not
                // stable, so requests with equal CreatedAt may change places.
                requests.Sort();
            }
        }

        internal int Count()
        {
            lock (syncRoot)
            {
                return requests.Count;
            }
        }

        internal ReportRequest? Dequeue()
        {
            lock (syncRoot)
            {
                // An empty queue returns null instead of throwing.
                if (requests.Count == 0)
                {
                    return null;
                }
                var request =
                    requests[0];
                requests.Remove(request);
                return request;
            }
        }
    }
}
