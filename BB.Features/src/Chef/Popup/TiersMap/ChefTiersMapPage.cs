/*
 * View for the tiers map page, whose background is built at runtime under the "bg_plc"
 * placeholder.
 */
using BB.Assets;
using BB.Features.Chef.Popup.Common;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.TiersMap
{
    internal class ChefTiersMapPage : ChefPageBase, IChefTiersMapPage
    {
        private readonly ContainerNode _backgroundPlaceholder;
        private readonly IUiFactory _uiFactory;

        public ChefTiersMapPage(ContainerNode rootNode,
            IHierarchicContentManager contentManager, IUiFactory uiFactory) : base(rootNode, contentManager)
        {
            _uiFactory = uiFactory;
            _backgroundPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("bg_plc");
        }

        /// <summary>
        /// Creates a UiControl from the given resource path and adds it as a child of the
        /// placeholder, so each call adds another child.
        /// </summary>
        public void CreateBackground(string path)
        {
            _backgroundPlaceholder.AddChild(_uiFactory.Create<UiControl>(path));
        }
    }
}
