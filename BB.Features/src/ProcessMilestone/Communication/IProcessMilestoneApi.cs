/*
 * Asks for milestone processing with no arguments and returns the response.
 */
using System.Threading.Tasks;

namespace BB.Features.ProcessMilestone.Communication
{
    public interface IProcessMilestoneApi
    {
        Task<ProcessMilestoneResponse> ProcessAsync();
    }
}
