using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.BingoPoints.View
{
    /// <summary>
    /// Tells the player that the bingo points feature is closed.
    /// </summary>
    internal interface IBingoPointsFeatureClosedPopup : IContentViewWithResult<Unit>, ICancallable
    {
    }
}
