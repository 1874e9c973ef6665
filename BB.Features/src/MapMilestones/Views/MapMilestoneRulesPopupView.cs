/*
 * Rules popup for map milestones. It finds the "slider" container and builds the slider component
 * from it through the injected factory. The component is exposed as RulesSliderComponent, which
 * the welcome-rules controller uses for page navigation. The finish button is looked up inside the
 * slider container and closes the popup, and the back button is ignored.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.MapMilestones.Views
{
    internal class MapMilestoneRulesPopupView : Popup<Unit>, IMapMilestoneRulesPopupView
    {
        #region ESTR

        public MapMilestoneRulesPopupView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<ContainerNode, IRulesSliderComponent> componentFactory
        ) : base(rootNode, contentManager)
        {
            var placeholder = _rootNode.FindById<ContainerNode>("slider");
            RulesSliderComponent = componentFactory(placeholder);
            
            // The lookup starts at the slider container rather than the popup root.
            var finishButton = placeholder.FindById<ButtonNode>("finish_btn");
            
            HandleCloseButton(finishButton);
            IgnoreBackButton();
        }

        #endregion

        #region Properties

        public IRulesSliderComponent RulesSliderComponent { get; }

        #endregion
    }
}
