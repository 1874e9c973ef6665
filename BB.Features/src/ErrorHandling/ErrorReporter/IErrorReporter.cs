/*
 * Reports one error asynchronously, or reports what is held in the cache.
 */
namespace BB.Features.ErrorHandling.ErrorReporter
{
    using System.Threading.Tasks;
    
    public interface IErrorReporter
    {
        Task ReportAsync(ReportableError error);
        Task ReportFromCacheAsync();
    }
}
