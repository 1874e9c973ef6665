/*
 * Fills the bonus-start popup with a spin count, a multiplier and state choices, then closes it
 * with no value when any "btn_start" button is clicked. The setter methods switch named states on
 * the root or on child control nodes. WithSpinsWinType is the only one that records a failure: it
 * turns IsValid false when the layout lacks the requested state, so the caller can tell the view
 * is unsuitable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Utils.Performance.VerboseLogging;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Actions;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Views
{
    [LogExceptionsInNearbyAssembly] //reels support logs
    [SlotResource(SlotPackages.Popups, "bonus_start.object")]
    public class BonusStartPopupView : Popup<Unit>, IBonusStartPopupView, IValidatableSlotView
    {
        public bool IsValid => _isValid;
        
        /// <summary>
        /// Starts true and is only ever set false, so one missing state leaves the view invalid for
        /// the rest of its life.
        /// </summary>
        private bool _isValid = true;

        public void WithSpinsCount(int count)
        {
            Content.ChangeText(count.ToString(CultureInfo.InvariantCulture), "tf_awards");
        }

        public void WithMultiplier(int multiplier)
        {
            Content.ChangeText(multiplier.ToString(CultureInfo.InvariantCulture), "tf_multiplier");
        }

        public void WithSpinsWinType(BonusStartSpinsWinType spinsWinType)
        {
            // Enum values outside the three known kinds throw instead of falling back to a default
            // state.
            var state = spinsWinType switch
            {
                BonusStartSpinsWinType.First => "first",
                BonusStartSpinsWinType.Additional => "additional",
                BonusStartSpinsWinType.SuperBonus => "superBonus",
                _ => throw new ArgumentOutOfRangeException(nameof(spinsWinType), spinsWinType, null)
            };

            // The content root is cast to ControlNode, and a root of another type makes this
            // throw.
            var rootContainer = (ControlNode) Content;

            if (rootContainer.HasState(state))
            {
                rootContainer.ToState(state);
                return;
            }

            _isValid = false;
        }

        public void WithBonusSpinType(int bonusType)
        {
            var subcontainers = Content.FindAllById<ControlNode>("bonus_round_types");
            // For example, bonus type 2 yields the state "st2", which is applied to every
            // "bonus_round_types" container that defines it. Containers without that state keep
            // their current one, and validity is not affected.
            var state = $"st{bonusType}";

            foreach (var container in subcontainers)
            {
                if (container.HasState(state))
                {
                    container.ToState(state);
                }
            }
        }

        public void WithProgressiveLevel(int level)
        {
            var progressiveLevel = Content.FindById<ControlNode>("progressive_level");
            var stateId = CommonEventNames.GetProgressiveLevelEvent(level);

            // A missing node or state is skipped silently, so layouts without a progressive
            // display still work.
            if (progressiveLevel != null && progressiveLevel.HasState(stateId))
            {
                progressiveLevel.ToState(stateId);
            }
        }

        private void Close()
        {
            DoClose(Unit.Nothing);
        }

        protected override void OnDispose()
        {
            foreach (var button in _buttons)
            {
                button.Clicked -= Close;
            }
        }
        
        public BonusStartPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : 
            base(rootNode, contentManager)
        {
            _buttons = Content.FindByTypeAndId<ButtonNode>("btn_start");
            
            foreach (var button in _buttons)
            {
                button.Clicked += Close;
            }
        }
        
        private readonly IEnumerable<ButtonNode> _buttons;
    }
}
