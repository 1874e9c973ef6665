/*
 * Data updater that can also be set up from a whole ColoringGameDataModel.
 */
using BB.Features.Coloring.Common.Models;

namespace BB.Features.Coloring.Common;

internal interface IColoringCommunicationUpdater : IColoringDataUpdater
{
	void SetupContext(ColoringGameDataModel gameData);
}
