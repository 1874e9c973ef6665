/*
 * Holds the fields of one report request and orders requests by CreatedAt, earliest first, so a
 * sorted list of them behaves as a time-ordered queue.
 */
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.Core.Reports
{
    internal class ReportRequest : IComparable<ReportRequest>
    {
        public DateTime CreatedAt { get; set; }
        = DateTime.UtcNow;

        public string? ReportFormat { get; set; }

        public string? RequestDetail { get; set; }

        public string? ReportMethod { get; set; }

        public string? RequestService { get; set; }

        public string? RequesterId { get; set; }

        public List<ReportParam> Parameters { get; set; }
        = new List<ReportParam>();

        /// <summary>
        /// A null other yields 1, which places null before every request; otherwise a request
        /// created at 10:00 compares less than one created at 10:05.
        /// </summary>
        public int CompareTo(ReportRequest? other)
        {
            if (other == null)
            {
                return 1;
            }

            DateTime mine = CreatedAt;
            DateTime theirs = other.CreatedAt;
            return mine.CompareTo(theirs);
        }

        public override string ToString()
        {
            string text;
            text = $"{RequesterId}{d.hb.돈()}{CreatedAt.ToString(d.hb.뎓뎮())}";
            return text;
        }
    }
}
