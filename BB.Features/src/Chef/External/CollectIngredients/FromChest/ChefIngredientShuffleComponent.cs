/*
 * Drives the shuffle-counter part of a scene node tree. The constructor looks up tooltip, sound
 * and text-effect state holders by id, and each public method switches one of them to a named
 * state. The counter text goes to every node with the shared id, either as "left/total" or as
 * "left" alone. The click-to-shuffle tooltip subscribes to the input manager when shown, then
 * hides and unsubscribes itself on the first touch event. Dispose removes that subscription if no
 * touch came, and rules-button clicks are passed on through RulesClicked.
 */
using System;
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefIngredientShuffleComponent : IChefIngredientShuffleComponent, IDisposable
    {
        private readonly InputManager _inputManager;

        private readonly IControlComponentHolder _clickToShuffleTooltipStates;
        private readonly IControlComponentHolder _shufflesLeftTooltipStates;
        private readonly IControlComponentHolder _finishShuffleTooltipStates;
        private readonly IControlComponentHolder _sounds;

        private readonly IControlComponentHolder _shufflesTextEffects;

        private readonly List<AbstractTextRendererNode> _shufflesTexts;

        /// <summary>
        /// Starts as an empty delegate, so the button handler can invoke it with no null check when
        /// nobody has subscribed.
        /// </summary>
        public event Action RulesClicked = () => { };

        public ChefIngredientShuffleComponent(AbstractNode root, InputManager inputManager)
        {
            _inputManager = inputManager;
            
            _clickToShuffleTooltipStates = root.FindByIdAndVerify<IControlComponentHolder>("tt_click_to_shuffle");
            _shufflesLeftTooltipStates = root.FindByIdAndVerify<IControlComponentHolder>("tt_shuffles_remaining");
            _finishShuffleTooltipStates = root.FindByIdAndVerify<IControlComponentHolder>("tt_finish");

            // Collects every node with this id so all copies of the counter show the same text; if
            // none are found, SetAmount and SetAmountWithAnimation change no text.
            _shufflesTexts = root.FindAllById<AbstractTextRendererNode>("shuffle_num");
            _sounds = root.FindByIdAndVerify<IControlComponentHolder>("sounds");

            _shufflesTextEffects = root.FindByIdAndVerify<IControlComponentHolder>("shuffle_count");

            root.FindByIdAndVerify<AbstractButtonNode>("rules_btn").Clicked += () => RulesClicked();
        }


        public void SetAmount(int left, int total = -1)
        {
            SetAmountInternal(left, total);
        }

        /// <summary>
        /// Because this is async void, callers cannot await it. The text changes only after
        /// "anim_up" finishes, then "anim_zero" plays when left is 0 or below and "anim_down" plays
        /// otherwise.
        /// </summary>
        public async void SetAmountWithAnimation(int left, int total = -1)
        {
            await _shufflesTextEffects.ToStateAsync("anim_up");
            SetAmountInternal(left, total);
            await _shufflesTextEffects.ToStateAsync(left > 0 ? "anim_down" : "anim_zero");
        }

        public void PlayShuffleSound()
        {
            _sounds.ToState("shuffle");
        }

        public void PlayFinishAllShufflesSound()
        {
            _sounds.ToState("shuffle_zero");
        }

        public void ShowClickToShuffleTooltip()
        {
            _clickToShuffleTooltipStates.ToState("show");
            // The handler stays attached until a touch event reaches OnPropagatingEvent or Dispose
            // runs.
            _inputManager.PropagatingEvent += OnPropagatingEvent;
        }

        public void ShowShufflesLeftTooltip()
        {
            _shufflesLeftTooltipStates.ToState("show");
        }

        public void HideShufflesLeftTooltip()
        {
            _shufflesLeftTooltipStates.ToState("hide");
        }

        public void ShowDoneShufflingTooltip()
        {
            _finishShuffleTooltipStates.ToState("show");
        }

        public void Dispose()
        {
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        private void SetAmountInternal(int left, int total)
        {
            // Example: left 3 and total 5 give "3/5", while the default total of -1, or 0, gives
            // "3".
            var text = total > 0 ? $"{left}/{total}" : $"{left}";
            _shufflesTexts.ForEach(t => t.SetText(text));
        }

        private void OnPropagatingEvent(Event e)
        {
            if (e is TouchEvent)
            {
                // Unsubscribes before hiding, so later touches no longer reach this handler.
                _inputManager.PropagatingEvent -= OnPropagatingEvent;
                _clickToShuffleTooltipStates.ToState("hide");
            }
        }
    }
}
