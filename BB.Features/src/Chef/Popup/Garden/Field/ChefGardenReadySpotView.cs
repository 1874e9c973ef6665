/*
 * View for a spot whose ingredient is ready to collect: it hosts the ingredient view, forwards
 * clicks on its collect button with the spot passed to Setup, and drives the "spot_collect_states"
 * holder. Appear and collect are returned as actions for the caller to run, while ToEmpty and
 * ToStatic switch the state at once without waiting.
 */
using System;
using BB.Assets;
using BB.Features.Chef.Popup.Garden.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class ChefGardenReadySpotView : UiControl, IChefGardenReadySpotView
    {
        private readonly IControlComponentHolder _spotStates;
        private readonly ContainerNode _ingredientViewPlaceholder;

        private ChefGardenReadySpot _spot;

        public ChefGardenReadySpotView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _spotStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("spot_collect_states");
            _ingredientViewPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ingredient_big_ph");
            AbstractButtonNode spotButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_spot_active_collect");
            // Reads _spot when clicked, so it reports the latest Setup; before any Setup the
            // argument is null.
            spotButton.Clicked += () => Clicked.Invoke(_spot);
        }

        public void Setup(ChefGardenReadySpot spot)
        {
            _spot = spot;
        }

        public AbstractAction GetAppearAction()
        {
            return _spotStates.ChangeStateAndWait("appear");
        }

        public AbstractAction GetCollectAction()
        {
            return _spotStates.ChangeStateAndWait("collect");
        }

        public void ToEmpty()
        {
            _spotStates.ToState("empty");
        }

        public void ToStatic()
        {
            _spotStates.ToState("static");
        }

        public void AddIngredientView(IContentView view)
        {
            // The view is scaled into the placeholder with normal stretching and is never removed
            // by this class.
            _ingredientViewPlaceholder.AddWithScaling(view, StretchMode.Normal);
        }

        public event Action<ChefGardenReadySpot> Clicked = a => {};
    }
}
