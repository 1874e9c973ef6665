/*
 * High is 0, Normal 1 and Low 2, so an ascending sort puts High first.
 */
namespace BB.Features.FtueRound.EventHandlers {
    public enum FtueTutorialEventHandlerPriority {
        High,
        Normal,
        Low
    }
}
