namespace BB.Features.Utils.Wheel;

using System.Threading.Tasks;

/// <summary>
/// Spins a wheel: accelerates, keeps turning and brakes on the winning sector.
/// </summary>
public interface IWheelRotationExecutor
{
    Task RotateAsync(WheelRotationExecutor.Parameters @params);

    Task StartAsync(WheelRotationExecutor.Parameters parameters);

    Task StopAsync(int? winnerSectorId = null, int brakingFullCircleCount = 2);
}
