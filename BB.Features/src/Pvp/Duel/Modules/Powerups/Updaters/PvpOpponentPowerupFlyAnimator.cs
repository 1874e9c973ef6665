/*
 * Opponent-side fly animator. Flying powerups are drawn in the opponent card's animation
 * placeholder, which is read once when the animator is constructed.
 */
using BB.Features.Pvp.Duel.Modules.Cards.Layout;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Updaters
{
    internal class PvpOpponentPowerupFlyAnimator : PvpPowerupFlyAnimatorBase
    {
        public PvpOpponentPowerupFlyAnimator(IPvpOpponentCardComponent opponentCardComponent)
        {
            FlyingPlaceholder = opponentCardComponent.PowerupAnimationsPlaceholder;
        }

        protected override ContainerNode FlyingPlaceholder { get; }
    }
}
