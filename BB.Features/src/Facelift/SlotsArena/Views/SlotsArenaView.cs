/*
 * Builds the Slots Arena popup from its root node. It hooks the close button, creates the scroll
 * page component on the slots_slide_container node through the injected factory and registers it
 * with AddOwnership. It also reads the postcard showing delay from the view's config once during
 * construction. Setting view models and reading the visible postcard views are passed straight to
 * that component.
 */
using System;
using BB.Assets;
using BB.Features.Facelift.SlotsArena.Common.Models;
using BB.MonosyneExt;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Facelift.SlotsArena.Views
{
    [UsedImplicitly]
    public class SlotsArenaView : Popup<Unit>, ISlotsArenaView
    {
        private readonly ISlotsArenaScrollPageComponent _slotsArenaScrollPageComponent;

        public SlotsArenaView(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<ContainerNode, IHierarchicContentManager, ISlotsArenaScrollPageComponent> componentFactory)
            : base(rootNode, contentManager)
        {
            HandleCloseButton(rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("close_btn"));

            var slotSlideContainer = rootNode.FindByIdAndVerify<ContainerNode>("slots_slide_container");

            // The component is created only after the container node is found, because the factory
            // builds the table inside that node.
            _slotsArenaScrollPageComponent = componentFactory(slotSlideContainer, contentManager);
            AddOwnership(_slotsArenaScrollPageComponent);

            var configData = LoadConfig<Config>("config");
            // The delay is read once here and exposed unchanged through PostcardShowingDelayMs for
            // as long as the view exists.
            PostcardShowingDelayMs = configData.postcardShowingDelayMs;
        }

        private sealed class Config
        {
            public int postcardShowingDelayMs;
        }

        public int PostcardShowingDelayMs { get; }

        public void SetTableViewModels(SlotsArenaPostcardViewModel[] slotPostcardViewModels)
        {
            _slotsArenaScrollPageComponent.SetTableViewModels(slotPostcardViewModels);
        }

        public System.Collections.Generic.IReadOnlyList<SlotsArenaPostcardTemplateView> GetVisibleViews()
        {
            return _slotsArenaScrollPageComponent.GetVisibleViews();
        }
    }
}
