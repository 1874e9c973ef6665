/*
 * Binds the shuffle counter UI: every "shuffle_num" text node, a sound state holder, a counter
 * effect holder, and the rules button, whose clicks are re-raised as RulesClicked. The counter
 * text is written to all found text nodes at once. It is set either directly or between two
 * counter animations.
 */
using System;
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Extensions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ChefIngredientShuffleComponent : IChefIngredientShuffleComponent
    {
        private readonly IControlComponentHolder _sounds;
        private readonly IControlComponentHolder _shufflesTextEffects;
        private readonly List<AbstractTextRendererNode> _shufflesTexts;

        /// <summary>
        /// The empty delegate initializer lets the button handler raise RulesClicked without a null
        /// check.
        /// </summary>
        public event Action RulesClicked = delegate { };

        public ChefIngredientShuffleComponent(AbstractNode root)
        {
            _shufflesTexts = root.FindAllById<AbstractTextRendererNode>("shuffle_num");
            _sounds = root.FindById<IControlComponentHolder>("sounds");
            _shufflesTextEffects = root.FindById<IControlComponentHolder>("shuffle_count");
            root.FindById<AbstractButtonNode>("rules_btn").Clicked += () => RulesClicked();
        }

        public void SetAmount(int left, int total = -1) => SetAmountInternal(left, total);

        /// <summary>
        /// The text changes after "anim_up" finishes and before the closing animation, and
        /// "anim_zero" is chosen when no shuffles are left. Because the method is async void,
        /// callers cannot await the sequence.
        /// </summary>
        public async void SetAmountWithAnimation(int left, int total = -1)
        {
            await _shufflesTextEffects.ToStateAsync("anim_up");
            SetAmountInternal(left, total);
            await _shufflesTextEffects.ToStateAsync(left > 0 ? "anim_down" : "anim_zero");
        }
        
        public void PlayShuffleSound() => _sounds.ToState("shuffle");
        public void PlayFinishAllShufflesSound() => _sounds.ToState("shuffle_zero");

        private void SetAmountInternal(int left, int total)
        {
            // When total is positive the text is "left/total", so 3 and 5 give "3/5". The default
            // of -1, or 0, gives just "3".
            var text = total > 0 ? $"{left}/{total}" : $"{left}";
            _shufflesTexts.ForEach(t => t.SetText(text));
        }
    }
}
