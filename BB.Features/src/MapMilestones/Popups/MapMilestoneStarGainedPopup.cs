/*
 * Popup shown when a map-milestone star is gained. It caches the text node "txt" so that SetText
 * can fill in a name at any time after construction, and it closes through the "btn_continue"
 * button.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.MapMilestones.Popups
{
    public class MapMilestoneStarGainedPopup : Popup<Unit>, IMapMilestoneStarGainedPopup
    {
        private readonly AbstractTextRendererNode _cityNameNode;

        #region ESTR

        public MapMilestoneStarGainedPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _cityNameNode = rootNode.FindById<AbstractTextRendererNode>("txt");
            
            var continueButton = rootNode.FindById<ButtonNode>("btn_continue");
            
            HandleCloseButton(continueButton);
        }
        #endregion

        /// <summary>
        /// The name is written into the text node cached in the constructor.
        /// </summary>
        public void SetText(string name)
        {
            _cityNameNode.SetText(name);
        }
    }
}
