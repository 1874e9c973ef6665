/*
 * Builds the device info DTO asynchronously and returns it through a task.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.Communication.Authentication
{
    public interface IDeviceInfoModelProvider
    {
        Task<DeviceInfoDto> CreateDeviceInfoModelAsync();
    }
}
