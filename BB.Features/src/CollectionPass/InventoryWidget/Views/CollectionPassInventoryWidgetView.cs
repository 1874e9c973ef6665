using System;
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.CollectionPass.InventoryWidget.Views
{
    /// <summary>
    /// Inventory widget for collection passes: a counter with show and hide states, a pass count
    /// text, a tooltip component, a main button and a rules button. Button clicks are forwarded as
    /// the OnClick and TutorialButtonClick events, and tooltip work is delegated to the component
    /// this view creates and disposes.
    /// </summary>
    public class CollectionPassInventoryWidgetView : ContentView, ICollectionPassInventoryWidgetView
    {
        private readonly IControlComponentHolder _counterStates;
        private readonly AbstractTextRendererNode _counterTextNode;
        private readonly ICollectionPassInventoryWidgetTooltipComponent _tooltipComponent;
        private readonly AbstractButtonNode _showTutorialButton;
        
        /// <summary>
        /// Both events start with an empty handler, so raising them needs no null check.
        /// </summary>
        public event Action OnClick = () => { };
        public event Action TutorialButtonClick = () => { };

        public CollectionPassInventoryWidgetView(InputManager inputManager, ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _counterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("cp_counter");
            _counterTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_cp_amount");

            // Created here from the input manager and root node, and disposed in OnDispose.
            _tooltipComponent = new CollectionPassInventoryWidgetTooltipComponent(inputManager, rootNode);

            var mainButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("collection_pass_btn");
            // Forwarded through a lambda that is not unsubscribed in OnDispose.
            mainButton.Clicked += () => OnClick();

            _showTutorialButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("collection_pass_rules_btn");
            _showTutorialButton.Clicked += OnTutorialButtonClicked;
        }

        public bool IsTooltipShown => _tooltipComponent.IsShown;

        public void ShowCounter()
        {
            _counterStates.ToState("show");
        }

        public void HideCounter()
        {
            _counterStates.ToState("hide");
        }

        public void SetPassCount(int passCount)
        {
            // Writes the number as plain text, e.g. 3 gives "3".
            _counterTextNode.SetText($"{passCount}");
        }

        public void SetTooltipViews(IReadOnlyList<ICollectionPassInventoryTooltipItemView> itemViews, int maxTooltipSize)
        {
            // maxTooltipSize is handed to the tooltip component unchanged.
            _tooltipComponent.SetTooltipViews(itemViews, maxTooltipSize);
        }

        public void ToggleTooltip()
        {
            // Flips the tooltip; IsTooltipShown reports the component's current state.
            _tooltipComponent.Toggle();
        }

        protected override void OnDispose()
        {
            _showTutorialButton.Clicked -= OnTutorialButtonClicked;
            // Disposed before the base dispose, after the rules button handler is removed.
            _tooltipComponent.Dispose();
            base.OnDispose();
        }

        private void OnTutorialButtonClicked()
        {
            TutorialButtonClick();
        }
    }
}
