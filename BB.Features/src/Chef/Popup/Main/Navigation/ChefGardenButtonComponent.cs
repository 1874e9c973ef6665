/*
 * Wraps the garden button area of a node tree. Clicks from the main garden button and from every
 * tooltip button sharing the tooltip id are merged into one Clicked event. Four flag indicators,
 * all built from the same root with the shared show and hide state names, plus a category state
 * holder are only toggled by UpdateStatus and ShowNewSeedTooltip.
 */
using System;
using BB.Features.Chef.Common.Indicators;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal class ChefGardenButtonComponent : IChefGardenButtonComponent, IChefGardenButtonTutorialView
    {
        /// <summary>
        /// The empty delegate lets the button lambdas raise Clicked even when nothing has
        /// subscribed.
        /// </summary>
        public event Action Clicked = delegate { };

        private readonly FlagIndicator _collectIndicator;
        private readonly FlagIndicator _wateringIndicator;
        private readonly FlagIndicator _firstSeedReadyForWateringTooltip;
        private readonly FlagIndicator _newSeedTooltip;
        private readonly IControlComponentHolder _newSeedTooltipStates;
        private readonly AbstractButtonNode _button;

        public ChefGardenButtonComponent(ContainerNode rootNode)
        {
            _button = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_garden");
            _button.Clicked += () => Clicked();

            // FindAllById may return several nodes or none, and each tooltip button found raises
            // the same Clicked as the main button.
            var buttonOnTooltip = rootNode.FindAllById<AbstractButtonNode>("btn_garden_tooltip");
            buttonOnTooltip.ForEach(b => b.Clicked += () => Clicked());

            var show = "show";
            var hide = "hide";
            _collectIndicator = new FlagIndicator(rootNode, "collect_tip", show, hide);
            _wateringIndicator = new FlagIndicator(rootNode, "watering_tip", show, hide);
            _firstSeedReadyForWateringTooltip = new FlagIndicator(rootNode, "first_seed_tooltip", show, hide);
            _newSeedTooltip = new FlagIndicator(rootNode, "spot_opened_tooltip", show, hide);

            _newSeedTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("garden_seed_category");
        }

        public void UpdateStatus(bool isReadyForCollecting, bool isReadyForWatering, bool shouldShowFirstSeedReadyForWateringTooltip)
        {
            _collectIndicator.SetVisible(isReadyForCollecting);
            _wateringIndicator.SetVisible(isReadyForWatering);
            _firstSeedReadyForWateringTooltip.SetVisible(shouldShowFirstSeedReadyForWateringTooltip);
        }

        public void ShowNewSeedTooltip(int unlockedCategory)
        {
            // The category state is set before the tooltip is made visible, so it appears with
            // matching content; for example unlockedCategory 3 selects the state "category_3".
            _newSeedTooltipStates.ToState($"category_{unlockedCategory}");
            _newSeedTooltip.SetVisible(true);
        }

        /// <summary>
        /// Only the main garden button is highlighted, and the caller owns the returned handle.
        /// </summary>
        public IDisposable HighlightButton(DedicatedRenderNode dedicatedRenderer)
        {
            return dedicatedRenderer.Highlight(_button);
        }
    }
}
