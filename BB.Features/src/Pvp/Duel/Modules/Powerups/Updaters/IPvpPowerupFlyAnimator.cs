/*
 * Contract for animating a powerup icon onto a duel square. It takes the square's model and
 * component, the icon node, a fly modifier view, an ordering index and a cancellation token, and
 * completes as a Task.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Updaters
{
    internal interface IPvpPowerupFlyAnimator
    {
        Task AnimateAsync(PvpSquareModel squareModel,
                          AbstractNode iconNode,
                          IPvpFlyPowerupModifierView flyView,
                          IPvpSquareComponent squareComponent,
                          int order,
                          CancellationToken token);
    }
}
