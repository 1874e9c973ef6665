/*
 * Stands in for a power-up badge view where nothing should be drawn: each member accepts its
 * arguments and does nothing, and the one asynchronous method returns an already completed task.
 * Callers can drive it through every state, colour and text change of IPowerUpBadgeView without
 * checking for a missing badge.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.Common.Views;
using BB.Features.PowerUps.Views;

namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge
{
    public class NullPowerUpBadgeView : NullContentViewBase, IPowerUpBadgeView
    {
        /// <summary>
        /// A field-like event can only be raised by its declaring class, and no member here raises
        /// it, so subscribers are never called.
        /// </summary>
        public event Action PowerUpClicked;
        
        public void ChargingProgressSetValues(float minValue, float value, float maxValue)
        {
            
        }

        public void CoolingDownProgressSetValues(float minValue, float value, float maxValue)
        {
            
        }

        public void SetBuyCoinsIcon()
        {
            
        }

        public void SetPowerUpDefaultIcon()
        {
           
        }

        public void SetPowerUpIcon(IPowerUpIconView powerUpIconView)
        {
            
        }

        public void ToIdleState()
        {
            
        }

        public void ToChargingState()
        {
            
        }

        public void ToCoolingDownState()
        {
            
        }

        public void ToSuperChargedState()
        {
            
        }

        public void ToReadyState()
        {
            
        }

        public void ToWaitForPowerUpAppliedState()
        {
            
        }

        /// <summary>
        /// Reset keeps no state, like every other method here, so calling it repeatedly or in any
        /// order has no effect.
        /// </summary>
        public void Reset()
        {
            
        }

        public void DisableButton()
        {
            
        }

        public void EnableButton()
        {
            
        }

        public void ToDesaturatedColor()
        {
            
        }

        public void ToNormalColor()
        {
            
        }

        public void ToPowerUpTextState()
        {
            
        }

        public void ToChargingTextState()
        {
            
        }

        public void ToCoolingDownTextState()
        {
            
        }

        public void ToClickToBuyTextState()
        {
            
        }

        public void ToReadyTextState()
        {
            
        }

        public void ToNoPowerUpsTextState()
        {
            
        }

        /// <summary>
        /// Returns Task.CompletedTask so an awaiting caller continues at once instead of waiting
        /// for an indicator that is never shown.
        /// </summary>
        public Task ShowReadyIndicatorAsync() => Task.CompletedTask;

        public void HideReadyIndicator()
        {
            
        }
    }
}
