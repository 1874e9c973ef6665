/*
 * Shows one tooltip row for a boost: at construction it looks up the description text node and the
 * icon placeholder by id. The two setters then write the text and place a badge view in the
 * placeholder, scaled with ZoomFromCenter.
 */
using BB.Assets;
using BB.Features.Badges.Views;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.Boosts.Views
{
    internal class BoostsBalanceTooltipItemView : UiControl, IBoostsBalanceTooltipItemView
    {
        private readonly AbstractTextRendererNode _description;
        private readonly ContainerNode _boostIconPlaceholder;
        
        public BoostsBalanceTooltipItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _description = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_description");
            _boostIconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("icon_ph");
        }
        
        public void SetDescription(string description) => _description.SetText(description);
        
        public void SetIcon(IBoostBadgeView boostIcon) => _boostIconPlaceholder.AddWithScaling(boostIcon, StretchMode.ZoomFromCenter);
    }
}
