/*
 * Controls the shared round badge layout: the power-up button, charging progress bar, icon
 * placeholder, text, finger hint and sector ring. Each part is found by id under the root node and
 * switched between named states. The constructor also maps the separator nodes of each
 * sector-count layout, so separators can be turned on by sector count and number. Button clicks
 * are forwarded through PowerUpClicked. The order of the state methods is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.PowerUps.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views.Components
{
    internal class PowerUpComponent : IPowerUpComponent
    {
        /// <summary>
        /// Outer key is a layout container id such as "sectors_count_3". The inner key is a
        /// separator id such as "separator_2".
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, IControlComponentHolder>> _separatorsMap = new Dictionary<string, Dictionary<string, IControlComponentHolder>>();
        private readonly AbstractButtonNode _powerupButton;
        private readonly ProgressBarNode _progressCharging;
        private readonly ContainerNode _iconPlaceholder;
        private readonly IControlComponentHolder _iconStates;
        private readonly IControlComponentHolder _progressStates;
        private readonly IControlComponentHolder _powerupStates;
        private readonly IControlComponentHolder _powerupBadgeStates;
        private readonly IControlComponentHolder _powerupButtonContainerStates;
        private readonly IControlComponentHolder _textStates;
        private readonly IControlComponentHolder _powerupFingerStates;
        private readonly IControlComponentHolder _sectorsStates;
        private readonly IControlComponentHolder _sectorsBackStates;

        public event Action PowerUpClicked = () => { };

        public PowerUpComponent(AbstractNode rootNode)
        {
            _powerupButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("power_up_btn");
            // The lambda reads PowerUpClicked when the click happens, so handlers added after
            // construction are also called.
            _powerupButton.Clicked += () => PowerUpClicked.Invoke();

            _progressCharging = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_charging");
            _iconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("icon_ph");
            _iconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon_states");
            _progressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_states");
            _powerupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("power_up_states");
            _powerupBadgeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("power_up");
            _powerupButtonContainerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("power_up_btn_container");
            _textStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("text");
            _powerupFingerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pu_finger");
            _sectorsBackStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("sectors_back");
            _sectorsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("sectors");

            // Collects the containers named by the format with indices starting at 1. The
            // separators inside each container are collected the same way.
            var sectorCountNodes = rootNode.FindByIndexFormat<ContainerNode>("sectors_count_{0}", 1);
            foreach (var sectorsCountNode in sectorCountNodes)
            {
                var separatorNodes = sectorsCountNode.FindByIndexFormat<ControlNode>("separator_{0}", 1);

                // Dictionary.Add and ToDictionary throw if a container id or separator id repeats.
                _separatorsMap.Add(sectorsCountNode.Id, separatorNodes.ToDictionary(k => k.Id, v => (IControlComponentHolder)v));
            }
        }

        public void SetChargingProgressValue(float value)
        {
            _progressCharging.Numeric.Value = value;
        }

        public void SetBuyCoinsIcon()
        {
            _iconStates.ToState("buy_coins");
        }

        public void SetPowerUpDefaultIcon()
        {
            _iconStates.ToState("power_up");
        }

        /// <summary>
        /// The previous icon is removed and disposed first, so repeated calls leave one icon in the
        /// placeholder. The "ph" state then shows the placeholder instead of the built-in icon
        /// states.
        /// </summary>
        public void SetPowerUpIcon(IPowerUpIconView powerUpIconView)
        {
            _iconPlaceholder.RemoveAllChildren(Monosyne.Components.ComponentRemoveMode.RemoveThenDispose);
            _iconPlaceholder.AddWithScaling(powerUpIconView, StretchMode.Fill);
            _iconStates.ToState("ph");
        }

        /// <summary>
        /// Idle and charging share the "charging" progress state and differ only in their text.
        /// </summary>
        public void ToIdleState()
        {
            _progressStates.ToState("charging");
            _textStates.ToState("power_up");
        }

        public void ToChargingState()
        {
            _progressStates.ToState("charging");
            _textStates.ToState("charging");
        }

        public void ToSuperChargedState()
        {
            _powerupBadgeStates.ToState("super_charged_anim");
        }

        public void ToReadyState()
        {
            _powerupStates.ToState("blink");
            _textStates.ToState("ready");
        }

        /// <summary>
        /// Resets only the power-up and badge animation states. Text and progress states keep their
        /// last values.
        /// </summary>
        public void Reset()
        {
            _powerupStates.ToState("default");
            _powerupBadgeStates.ToState("default_anim");
        }

        /// <summary>
        /// Disabling also moves the power-up to "default", which stops the "blink" set by
        /// ToReadyState. EnableButton does not restore it.
        /// </summary>
        public void DisableButton()
        {
            _powerupButton.Disabled = true;
            _powerupStates.ToState("default");
        }

        public void EnableButton()
        {
            _powerupButton.Disabled = false;
        }

        public void ToDesaturatedColor()
        {
            _powerupButtonContainerStates.ToState("bw_power_up_btn");
        }

        public void ToNormalColor()
        {
            _powerupButtonContainerStates.ToState("normal_power_up_btn");
        }

        public void ToClickToBuyTextState()
        {
            _textStates.ToState("click_to_buy");
        }

        public void ToNoPowerUpsTextState()
        {
            _textStates.ToState("no_power_ups");
        }

        public Task ShowReadyIndicatorAsync()
        {
            return _powerupFingerStates.ToStateAsync("show");
        }

        public void HideReadyIndicator()
        {
            _powerupFingerStates.ToState("default");
        }

        /// <summary>
        /// E.g. count 4 moves both the sectors and their backing to "count_4".
        /// </summary>
        public void SetSectorsCount(int count)
        {
            _sectorsStates.ToState($"count_{count}");
            _sectorsBackStates.ToState($"count_{count}");
        }

        /// <summary>
        /// E.g. (3, 2) turns on "separator_2" inside "sectors_count_3". A pair that is not in the
        /// map throws KeyNotFoundException.
        /// </summary>
        public void ShowSectorSeparator(int sectorsCount, int separatorNumber)
        {
            _separatorsMap[$"sectors_count_{sectorsCount}"][$"separator_{separatorNumber}"].ToState("on");
        }

        /// <summary>
        /// Turns off every separator in every sector-count layout, not just the one currently
        /// shown.
        /// </summary>
        public void ResetSeparators()
        {
            _separatorsMap.Values.SelectMany(s => s.Values).ForEach(x => x.ToState("off"));
        }
    }
}
