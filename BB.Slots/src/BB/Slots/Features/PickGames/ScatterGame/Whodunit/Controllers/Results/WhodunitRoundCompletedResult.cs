/*
 * Round-completed result for the Whodunit game that also carries ItemIndex. ItemIndex is the
 * button index of the winning item, as recorded by WhodunitScatterRoundController, and
 * WhodunitScatterController reads it back when it builds a share post.
 */
using BB.Controllers;

using BB.Slots.Common.Networking.Models.SpinResult;

using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Models;

namespace BB.Slots.Features.PickGames.ScatterGame.Whodunit.Controllers.Results
{
    using BB.Slots.Common.Flow.Modules.Common.Data;

    internal class WhodunitRoundCompletedResult : PickGameRoundCompletedResult
    {
        public WhodunitRoundCompletedResult(ControllerBase controller, SpinResultModel result, WinIndicatorData indicatorData, GameStateModel state, bool isShareAvailable, 
            int itemIndex) : base(controller, result, indicatorData, state, isShareAvailable)
        {
            ItemIndex = itemIndex;
        }

        public readonly int ItemIndex;
    }
}
