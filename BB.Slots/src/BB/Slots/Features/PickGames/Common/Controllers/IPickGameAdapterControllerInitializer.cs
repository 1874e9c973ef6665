using BB.Features.Utils.ControllerInitializer;

namespace BB.Slots.Features.PickGames.Common.Controllers
{
	/// <summary>
	/// Prepares the pick game adapter controller before its game starts.
	/// </summary>
	internal interface IPickGameAdapterControllerInitializer : IControllerInitializer<PickGameAdapterController>
	{
	}
}
