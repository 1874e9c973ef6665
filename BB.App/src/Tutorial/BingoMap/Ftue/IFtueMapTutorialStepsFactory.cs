using BB.Features.Tutorial.Steps;

namespace BB.App.Tutorial.BingoMap.Ftue
{
	/// <summary>
	/// Steps of the first-time map tutorial.
	/// </summary>
	public interface IFtueMapTutorialStepsFactory : ITutorialStepsFactory<IFtueMapTutorialStepsContext>
	{
	}
}
