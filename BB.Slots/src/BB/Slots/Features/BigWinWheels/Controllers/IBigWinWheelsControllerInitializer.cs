using BB.Features.Utils.ControllerInitializer;

namespace BB.Slots.Features.BigWinWheels.Controllers
{
	/// <summary>
	/// Prepares the big win wheels controller before its wheels start.
	/// </summary>
	internal interface IBigWinWheelsControllerInitializer : IControllerInitializer<BigWinWheelsController>
	{
	}
}
