/*
 * Fly animator for the user's side. It gives the base animator the user card's powerup animations
 * placeholder, taken once at construction, as the container for flying nodes.
 */
using Monosyne.Scene.V3;
using BB.Features.Pvp.Duel.Modules.Cards.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Views;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Updaters
{
    internal class PvpUserPowerupFlyAnimator : PvpPowerupFlyAnimatorBase
    {
        public PvpUserPowerupFlyAnimator(IPvpUserCardComponent userCardComponent)
        {
            FlyingPlaceholder = userCardComponent.PowerupAnimationsPlaceholder;
        }

        protected override ContainerNode FlyingPlaceholder { get; }
    }
}
