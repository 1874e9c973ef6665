/*
 * Badge view for a power-up round control. Callers switch it between visual states (idle,
 * charging, cooling down, supercharged, ready, waiting for apply) and matching text states. They
 * feed the charging and cooling-down bars as a min, current and max triple, swap icons, enable or
 * disable the button, and toggle desaturation.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PowerUps.Views;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge
{
    public interface IPowerUpBadgeView : IContentView, IDisposableOwner
    {
        event Action PowerUpClicked;

        void ChargingProgressSetValues(float minValue, float value, float maxValue);
        void CoolingDownProgressSetValues(float minValue, float value, float maxValue);
        void SetBuyCoinsIcon();
        void SetPowerUpDefaultIcon();
        void SetPowerUpIcon(IPowerUpIconView powerUpIconView);
        void ToIdleState();
        void ToChargingState();
        void ToCoolingDownState();
        void ToSuperChargedState();
        void ToReadyState();
        void ToWaitForPowerUpAppliedState();
        void Reset();
        void DisableButton();
        void EnableButton();
        void ToDesaturatedColor();
        void ToNormalColor();
        void ToPowerUpTextState();
        void ToChargingTextState();
        void ToCoolingDownTextState();
        void ToClickToBuyTextState();
        void ToReadyTextState();
        void ToNoPowerUpsTextState();

        /// <summary>
        /// Showing the ready indicator is awaitable, while hiding it is synchronous.
        /// </summary>
        Task ShowReadyIndicatorAsync();
        void HideReadyIndicator();
    }
}
