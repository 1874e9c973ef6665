/*
 * Tutorial event handler with a Priority; TryHandle reports through its bool and an out result.
 * Because TView is contravariant, a handler for IFtueTutorialView also serves IFtueRoundView.
 */
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers {
    public interface IFtueTutorialEventHandler<in TView> where TView : IFtueTutorialView {
        FtueTutorialEventHandlerPriority Priority { get; }
        bool TryHandle(FtueEvent e, TView view, out FtueTutorialEventHandlerResult result);
    }
}
