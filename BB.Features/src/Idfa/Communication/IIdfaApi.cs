/*
 * Updates the tracking status, given as a string, asynchronously.
 */
using System.Threading.Tasks;

namespace BB.Features.Idfa.Communication
{
    internal interface IIdfaApi
    {
        Task UpdateIdfaTrackingStatusAsync(string status);
    }
}
