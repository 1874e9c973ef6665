/*
 * Shows PRS status as a tier icon plus status and indicator texts, resolved by id from the layout.
 * The setters only place content and never change state, and PrsStatusViewFactory calls them right
 * after creation.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.PrsStatus.Views
{
    internal class PrsStatusView : ContentView, IPrsStatusView
    {
        private readonly ContainerNode _prsStatusIcon;
        private readonly AbstractTextRendererNode _prsStatusText;
        private readonly AbstractTextRendererNode _prsIndicatorText;

        public PrsStatusView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _prsStatusIcon = rootNode.FindByIdAndVerify<ContainerNode>("prs_icon");
            _prsStatusText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_status_name");
            _prsIndicatorText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_indicator");
        }
        
        /// <summary>
        /// The icon view goes into the "prs_icon" container, scaled with StretchMode.Classic.
        /// </summary>
        public void SetTierIcon(IContentView iconView) => _prsStatusIcon.AddWithScaling(iconView, StretchMode.Classic);

        public void SetIndicatorText(string indicatorText) => _prsIndicatorText.SetText(indicatorText);

        public void SetStatusText(string statusText) => _prsStatusText.SetText(statusText);
    }
}
