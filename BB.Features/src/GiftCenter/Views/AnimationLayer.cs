/*
 * Bundles the scene nodes that gift-center animations use: a placeholder for flying items,
 * separate fly targets for credits, power-ups and spins, and a container for tooltips.
 */
using Monosyne.Scene.V3;
namespace BB.Features.GiftCenter.Views
{
    public class AnimationLayer
    {
        public readonly ControlNode FlyPlaceholder;
        public readonly ControlNode CreditsFlyTarget;
        public readonly ControlNode PowerUpsFlyTarget;
        public readonly ControlNode SpinsFlyTarget;
        public readonly ContainerNode TooltipPlaceholder;
        /// <summary>
        /// The five references are stored as given and are readonly, so they stay fixed for the
        /// object's lifetime.
        /// </summary>
        public AnimationLayer(ControlNode flyPlaceholder, ControlNode creditsFlyTarget, ControlNode powerUpsFlyTarget, ControlNode spinsFlyTarget, ContainerNode tooltipPlaceholder)
        {
            FlyPlaceholder = flyPlaceholder;
            CreditsFlyTarget = creditsFlyTarget;
            PowerUpsFlyTarget = powerUpsFlyTarget;
            SpinsFlyTarget = spinsFlyTarget;
            TooltipPlaceholder = tooltipPlaceholder;
        }
    }
}
