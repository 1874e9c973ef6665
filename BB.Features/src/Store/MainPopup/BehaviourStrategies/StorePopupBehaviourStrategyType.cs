/*
 * Strategy kinds numbered 0 to 3; Standard is the zero default.
 */
namespace BB.Features.Store.MainPopup.BehaviourStrategies
{
    public enum StorePopupBehaviourStrategyType
    {
        Standard = 0,
        LoopedOverlayAnimation = 1,
        BlitzyBirthdayAnimation = 2,
        RestartableOverlayAnimation = 3
    }
}
