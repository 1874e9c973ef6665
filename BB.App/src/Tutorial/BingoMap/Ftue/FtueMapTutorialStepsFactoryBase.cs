/*
 * Shared base for FTUE map step factories. Its only addition is tooltip naming: for example, index
 * 2 gives "ftue_map_tutorial_2".
 */
using BB.Features.Tutorial.Steps;

namespace BB.App.Tutorial.BingoMap.Ftue
{
	internal abstract class FtueMapTutorialStepsFactoryBase : AbstractTutorialStepsFactory<IFtueMapTutorialStepsContext>, IFtueMapTutorialStepsFactory
	{
		protected FtueMapTutorialStepsFactoryBase(ITutorialStepsRepository tutorialStepsRepository)
				: base(tutorialStepsRepository)
		{
		}

		protected virtual string GetTooltipName(int index) => $"ftue_map_tutorial_{index}";
	}
}
