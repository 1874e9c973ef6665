using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Purchase
{
    /// <summary>
    /// Handles the lives purchase feature's own close action.
    /// </summary>
    internal interface IBeePurchasePopupCloseActionHandler : IComponentActionHandler
    {
    }
}
