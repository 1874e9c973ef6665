/*
 * Plays an optional explosion state on the icon of a zero cooldown badge.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Components
{
    internal class ZeroCooldownPowerUpComponent : IZeroCooldownPowerUpComponent
    {
        private readonly IControlComponentHolder _iconStates;

        public ZeroCooldownPowerUpComponent(AbstractNode rootNode)
        {
            _iconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon_states");
        }

        /// <summary>
        /// Badges without an "explosion" icon state are left unchanged instead of failing.
        /// </summary>
        public void ShowPowerupExplosionAnimation()
        {
            if (_iconStates.HasState("explosion"))
            {
                _iconStates.ToState("explosion"); 
            }
        }
    }
}
