/*
 * Round power-up badge view that turns IPowerUpBadgeView calls into scene events and node changes,
 * using the fields and helpers bound in its SceneBuilder part. Button color, enabled state,
 * progress stage, power-up animation, icon, text and the finger hint are each driven by their own
 * methods and are set separately. Clicks on the inner button are re-raised as PowerUpClicked.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PowerUps.Views;
using BB.MonosyneExt;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge
{
    [SceneResource("builtin/bingo/bingo_game", "power_up#.object")]
    internal partial class PowerUpBadgeView : UiControl, IPowerUpBadgeView
    {
        /// <summary>
        /// Starts with an empty handler so the forwarding lambda can raise it without a null check.
        /// </summary>
        public event Action PowerUpClicked = () => { };

        public PowerUpBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _power_up_btn.Clicked += () => PowerUpClicked();
        }

        /// <summary>
        /// The values go straight to the bar's numeric model; for example, (0, 30, 120) places the
        /// charging bar at 30 of a 0 to 120 range.
        /// </summary>
        public void ChargingProgressSetValues(float minValue, float value, float maxValue)
        {
            _progress_charging.Numeric.SetValues(minValue, value, maxValue);
        }

        public void CoolingDownProgressSetValues(float minValue, float value, float maxValue)
        {
            _progress_cooling.Numeric.SetValues(minValue, value, maxValue);
        }

        public void SetBuyCoinsIcon()
        {
            Icon_states_BuyCoins();
        }

        public void SetPowerUpDefaultIcon()
        {
            Icon_states_PowerUp();
        }

        /// <summary>
        /// Disposes any previous icon in the placeholder, then adds the new one stretched with
        /// UniformToFill. icon_states switches to ph only once the new icon is in place.
        /// </summary>
        public void SetPowerUpIcon(IPowerUpIconView powerUpIconView)
        {
            _icon_ph.RemoveAllChildren(ComponentRemoveMode.Dispose);
            _icon_ph.AddWithScaling((IContentView)powerUpIconView, StretchMode.UniformToFill);
            Icon_states_Ph();
        }

        /// <summary>
        /// Sends the same progress event as ToChargingState.
        /// </summary>
        public void ToIdleState()
        {
            Progress_states_Charging();
        }

        public void ToChargingState()
        {
            Progress_states_Charging();
        }

        /// <summary>
        /// Switches to the cooling progress bar and also returns power_up_states to default.
        /// </summary>
        public void ToCoolingDownState()
        {
            Progress_states_Cooling();
            Power_up_states_Default();
        }

        public void ToSuperChargedState()
        {
            Power_up_SuperChargedAnim();
        }

        /// <summary>
        /// Sets the outer states node to default before it picks the default animation on the inner
        /// power_up node. Reset reuses this sequence.
        /// </summary>
        public void ToDefaultChargedState()
        {
            Power_up_states_Default();
            Power_up_DefaultAnim();
        }

        public void ToReadyState()
        {
            Power_up_states_Blink();
        }

        public void ToWaitForPowerUpAppliedState()
        {
            Power_up_states_Default();
        }

        public void Reset()
        {
            ToDefaultChargedState();
        }

        /// <summary>
        /// Sets Disabled directly on the button node, separately from the color state set by
        /// ToDesaturatedColor and ToNormalColor.
        /// </summary>
        public void DisableButton()
        {
            _power_up_btn.Disabled = true;
        }

        public void EnableButton()
        {
            _power_up_btn.Disabled = false;
        }

        public void ToDesaturatedColor()
        {
            Power_up_btn_container_BwPowerUpBtn();
        }

        public void ToNormalColor()
        {
            Power_up_btn_container_NormalPowerUpBtn();
        }

        public void ToPowerUpTextState()
        {
            Text_PowerUp();
        }

        public void ToChargingTextState()
        {
            Text_Charging();
        }

        public void ToCoolingDownTextState()
        {
            Text_CoolingDown();
        }

        public void ToClickToBuyTextState()
        {
            Text_ClickToBuy();
        }

        public void ToReadyTextState()
        {
            Text_Ready();
        }

        public void ToNoPowerUpsTextState()
        {
            Text_NoPowerUps();
        }

        /// <summary>
        /// Returns the awaited send of the finger's show event, so callers can wait for it to
        /// complete.
        /// </summary>
        public Task ShowReadyIndicatorAsync()
        {
            return Pu_finger_Show_Async();
        }

        public void HideReadyIndicator()
        {
            Pu_finger_Default();
        }
    }
}
