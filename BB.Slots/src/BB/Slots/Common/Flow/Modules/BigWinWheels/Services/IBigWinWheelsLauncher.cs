/*
 * Launches or restores big win wheels; each call is a task that returns an operation result
 * wrapping a spin result model, so callers can check the outcome before using the spin.
 */
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Reels;
using Core;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.BigWinWheels.Services
{
	internal interface IBigWinWheelsLauncher
	{
		Task<OperationResult<SpinResultModel>> LaunchBigWheelsAsync(BigWinWheelsStartData data);
		Task<OperationResult<SpinResultModel>> RestoreBigWheelsAsync(BigWinWheelsRestoreData data);
	}
}
