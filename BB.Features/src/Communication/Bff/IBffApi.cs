/*
 * Asynchronous calls that finish the tutorial for a given city id and report an impression of a
 * new mode.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Bff.Model;

namespace BB.Features.Communication.Bff
{
    public interface IBffApi
    {
        Task<FinishTutorialResponse> FinishTutorialAsync(int cityId);
        Task<ImpressionNewModeResponse> ImpressionNewModeAsync();
    }
}
