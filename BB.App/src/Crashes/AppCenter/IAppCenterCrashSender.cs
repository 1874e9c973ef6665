/*
 * Sends one crash report, given as an App Center report DTO, asynchronously.
 */
using System.Threading.Tasks;
using BB.App.Crashes.AppCenter.Dto;

namespace BB.App.Crashes.AppCenter
{
    internal interface IAppCenterCrashSender
    {
        Task SendAsync(AppCenterReportDto dto);
    }
}
