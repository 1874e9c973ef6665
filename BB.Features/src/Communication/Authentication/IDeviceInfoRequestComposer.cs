/*
 * Updates the given DeviceInfoRequestBase asynchronously; the task has no result, and the token
 * allows cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Authentication
{
    public interface IDeviceInfoRequestComposer
    {
        Task UpdateAsync(DeviceInfoRequestBase request, CancellationToken token);
    }
}
