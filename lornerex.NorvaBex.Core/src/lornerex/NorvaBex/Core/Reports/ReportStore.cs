/*
 * Stores report records as indented camel-case JSON files in a folder built under a base path from
 * an event code and a caller type. CreateReportAsync fills a new record named by a fresh GUID and
 * writes it; GetReportsAsync reads each matching file, deletes expired or unreadable ones, and
 * returns the rest newest first. Both do their work while holding the handle from reportLock,
 * which is released when the await using block ends; the write and delete methods take no lock
 * themselves.
 */
using lornerex.App;
using lornerex.NorvaBex.API.Interface;
using System.Text.Json;

namespace lornerex.NorvaBex.Core.Reports
{
    internal class ReportStore
    {
        private readonly bbLock reportLock = new bbLock(3000);
        private readonly bbAppProgress_ths progressLog = new bbAppProgress_ths(d.hb.뎓돉(), null);
        private string basePath;

        public ReportStore(string 파일경로)
        {
            basePath = 파일경로;
        }

        public async Task<ReportResult> CreateReportAsync(string eventCode, string callerType, string callerID, string reportId)
        {
            await using (bbLock.Handle key = await reportLock.AcquireAsync())
            {
                // GUID 생성
                Guid guid = Guid.NewGuid();
                string guidText = guid.ToString();

                // 경로 생성
                string folder = EnsureReportFolder(eventCode, callerType);

                // 파일 테이블
                ReportResult report = new ReportResult();
                report.ReportInfo = new ReportInfo();
                report.ReportInfo.ID = reportId;
                report.Caption = d.hb.돢뎣();
                report.State = ReportResultState.None;
                report.RequestID = callerID;
                report.Time = DateTime.UtcNow;
                // FullFileName is the folder plus the GUID and a fixed suffix; the JSON is written
                // to that name with a second suffix appended, and DeleteReportFile strips that
                // second suffix to find both files.
                report.FullFileName = Path.Combine(folder, guidText + d.hb.돢뎥());

                // 파일 쓰기
                await WriteReportAsync(report);

                return report;
            }
        }

        public async Task<List<ReportResult>> GetReportsAsync(string eventCode, string callerType, int days = 7)
        {
            await using (bbLock.Handle key = await reportLock.AcquireAsync())
            {
                List<ReportResult> reports = new List<ReportResult>();

                // 디렉토리
                var files = Directory.GetFiles(EnsureReportFolder(eventCode, callerType), d.hb.돢뎘());
                foreach (var file in files)
                {
                    try
                    {
                        var report = await ReadReportAsync(file);
                        DateTime time = report.Time;
                        // With the default of 7 days, a record whose Time is eight days old gives
                        // Time plus 7 days earlier than now, so its files are deleted and it is
                        // left out of the result.
                        if (time.AddDays(days) < DateTime.UtcNow)
                        {
                            // 대기 파일 지우기
                            DeleteReportFile(file);
                            continue;
                        }

                        reports.Add(report);
                    }
                    catch (Exception edf)
                    {
                        // Any read or parse failure, including JSON that yields no record, is
                        // logged and the file is deleted, so one bad file does not stop the
                        // listing.
                        progressLog.WriteError(d.hb.돢뎝() + edf.Message, d.hb.돏(), ConsoleColor.Red);
                        DeleteReportFile(file);
                        continue;
                    }
                }

                return reports.OrderByDescending(i => i.Time).ToList<ReportResult>();
            }
        }

        private static async Task<ReportResult> ReadReportAsync(string file)
        {
            string json;
            json = await File.ReadAllTextAsync(file, System.Text.Encoding.UTF8);
            // Camel-case naming matches the options WriteReportAsync writes with.
            return JsonSerializer.Deserialize<ReportResult>(json, new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            });
        }

        public async Task WriteReportAsync(ReportResult report)
        {
            string json = JsonSerializer.Serialize(report, new JsonSerializerOptions
            {
                WriteIndented = true,
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            });
            await File.WriteAllTextAsync(report.FullFileName + d.hb.뎓덱(), json, System.Text.Encoding.UTF8);
        }

        public void DeleteReportFile(string 폴더이름)
        {
            // Accepts either the base name or the name with the suffix; a path ending in the
            // suffix is trimmed to the base name, which then gets the suffix back for metaFile.
            string reportFile = 폴더이름.EndsWith(d.hb.뎓덱()) ? 폴더이름.Substring(0, 폴더이름.Length - d.hb.뎓덱().Length) : 폴더이름;
            string metaFile = reportFile + d.hb.뎓덱();
            if (File.Exists(reportFile))
            {
                try
                {
                    File.Delete(reportFile);
                    // A file still present after Delete counts as a failure, so the suffixed file
                    // is removed only once the base file is gone.
                    if (File.Exists(reportFile))
                    {
                        throw new InvalidOperationException(d.hb.뎓뎎() + reportFile + d.hb.뎓뎋());
                    }

                    try
                    {
                        if (File.Exists(metaFile))
                        {
                            File.Delete(metaFile);
                        }
                    }
                    catch (Exception emf)
                    {
                        progressLog.WriteError(d.hb.뎓돥() + metaFile + d.hb.돖돛() + emf.Message, d.hb.돏(), ConsoleColor.Red);
                    }
                }
                catch (Exception eef)
                {
                    progressLog.WriteError(d.hb.뎓돥() + reportFile + d.hb.돖돛() + eef.Message, d.hb.돏(), ConsoleColor.Red);
                }
            }
            else
            {
                // With no base file, only the suffixed file is removed; errors are logged, not
                // thrown.
                try
                {
                    if (File.Exists(metaFile))
                    {
                        File.Delete(metaFile);
                    }
                }
                catch (Exception emf)
                {
                    progressLog.WriteError(d.hb.뎓돥() + metaFile + d.hb.돖돛() + emf.Message, d.hb.돏(), ConsoleColor.Red);
                }
            }
        }

        ///<summary>
        /// ReportResult 더이상 필요없으므로 완전 삭제
        ///</summary>
        public void DeleteReport(ReportResult reportResult)
        {
            // DeleteReportFile strips the suffix again, so this acts the same as passing
            // FullFileName.
            DeleteReportFile(reportResult.FullFileName + d.hb.뎓덱());
        }

        private static string EscapeSegment(string 첨부타입)
        {
            // Null or empty input throws; otherwise percent-encoding turns a value like a/b into
            // a%2Fb, so it stays one folder name instead of adding a level.
            if (string.IsNullOrEmpty(첨부타입))
            {
                throw new ArgumentException(d.hb.뎓뎿());
            }

            return Uri.EscapeDataString(첨부타입);
        }

        private string GetReportFolder(string 문서종류, string 첨부타입)
        {
            string safe문서종류;
            safe문서종류 = EscapeSegment(문서종류);

            string safe첨부타입;
            safe첨부타입 = EscapeSegment(첨부타입);

            return Path.Combine(basePath, d.hb.뎓돞(), d.hb.뎓돪() + safe문서종류, d.hb.뎓덼() + safe첨부타입);
        }

        private string EnsureReportFolder(string 문서종류, string 첨부타입)
        {
            string folder;
            folder = GetReportFolder(문서종류, 첨부타입);

            // CreateDirectory does nothing for an existing folder, so a new folder gives
            // GetReportsAsync an empty list rather than an error.
            Directory.CreateDirectory(folder);

            return folder;
        }

        private const string ReportExtension = ".rep";
        private const string InfoExtension = ".info";
    }
}
