/*
 * Economy change popup control that hosts a glow effect and a coins effect in their own
 * placeholders. AddGlowEffect and AddCoinsEffect each store the effect's state holder and insert
 * the effect. ShowAsync then plays both effects and runs the popup's "show" state. The popup's
 * "glow_finished" scene event is re-raised as GlowAnimationPlayed.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.EconomyChange
{
    internal class EconomyChangeAnimationComponent : UiControl, IEconomyChangeAnimationComponent
    {
        private readonly ContainerNode _glowEffectPlaceholder;
        private readonly ContainerNode _coinsEffectPlaceholder;
        private readonly ControlNode _popupStates;

        /// <summary>
        /// The empty default handler means the event can be raised without a null check.
        /// </summary>
        public event Action GlowAnimationPlayed = () => { };

        /// <summary>
        /// These holders are set only by AddGlowEffect and AddCoinsEffect, so both must be called
        /// before ShowAsync.
        /// </summary>
        private IControlComponentHolder _glowEffectStates;
        private IControlComponentHolder _coinsEffectStates;

        public EconomyChangeAnimationComponent(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindById<ControlNode>("popup_states");
            _glowEffectPlaceholder = rootNode.FindById<ContainerNode>("effect_glow_ph");
            _coinsEffectPlaceholder = rootNode.FindById<ContainerNode>("effect_coins_ph");

            // GlowAnimationPlayed fires whenever the popup states node raises "glow_finished".
            // ShowEconomyChangeAnimationCommand waits on it to finish.
            _popupStates.AddEventHandler("glow_finished", (Event _) => GlowAnimationPlayed());
        }

        public System.Threading.Tasks.Task ShowAsync()
        {
            _glowEffectStates.ToState("play");
            _coinsEffectStates.ToState("play");

            // The returned task follows the popup's "show" state, not the glow event.
            return _popupStates.ToStateAsync("show");
        }

        public void AddGlowEffect(UiControl effect)
        {
            _glowEffectStates = effect.Content.FindById<IControlComponentHolder>("effect_controller");
            _glowEffectPlaceholder.AddChild(effect);
        }

        public void AddCoinsEffect(UiControl effect)
        {
            _coinsEffectStates = effect.Content.FindById<IControlComponentHolder>("particles_coins");
            _coinsEffectPlaceholder.AddChild(effect);
        }
    }
}
