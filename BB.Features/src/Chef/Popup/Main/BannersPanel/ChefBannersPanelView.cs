/*
 * Drives the banners panel's special dish slider through named states of a control holder, and
 * plays swipe light animations on every swipe_light holder.
 */
using BB.Assets;
using BB.Features.Views;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Collections.Generic;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal class ChefBannersPanelView : UiControl, IChefBannersPanelView
    {
        private readonly IControlComponentHolder _stateHolder;

        private readonly List<IControlComponentHolder> _lightSwipesStates;

        public ChefBannersPanelView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _stateHolder = rootNode.FindById<IControlComponentHolder>("special_dish_slider");
            
            // Starts hidden until Appear, Show or Hide moves it to another state.
            _stateHolder.ToState("hidden");

            _lightSwipesStates = rootNode.FindAllById<IControlComponentHolder>("swipe_light");
        }

        public void Appear(AppearanceEffect effect)
        {
            // Static jumps to idle and Animated plays appear; any other effect leaves the state
            // unchanged.
            switch (effect)
            {
                case AppearanceEffect.Static:
                    _stateHolder.ToState("idle");
                    break;

                case AppearanceEffect.Animated:
                    _stateHolder.ToState("appear");
                    break;
            }

        }

        public void Show()
        {
            _stateHolder.ToState("show");
        }

        public void Hide()
        {
            _stateHolder.ToState("hide");
        }

        public void BlockEvents(bool locked)
        {
            Content.BlockEvents = locked;
        }
        
        public void ShowExtraDishRewardSwipeAnimation(int order)
        {
            // The state name carries the order, e.g. order 2 gives swipe_show_2, applied to each
            // swipe light holder.
            var state = "swipe_show_" + order;
            _lightSwipesStates.ForEach(s => s.ToState(state));
        }
    }
}
