/*
 * A scene-backed control for one collected item. It finds its background, image placeholder and
 * text nodes in the loaded scene. Callers can then set a count label, hide the background, or fill
 * the placeholder with content built at the placeholder's size.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.CollectionItemBackground
{
    [SceneResource("builtin/features/popups/shared/round_summary", "multiple_item.object")]
    internal class CollectionItemBackgroundView : UiControl, ICollectionItemBackgroundView
    {
        /// <summary>
        /// Resolved with verification in the constructor, while _background is looked up again
        /// under the same "background" id in InitializeComponents; HideItemBackground uses only
        /// this node.
        /// </summary>
        private readonly AbstractNode _backgroundNode;
        private NinePatchNode _background;
        private ControlNode _img_ph;
        private BitmapTextNode _txt;
        
        public CollectionItemBackgroundView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _backgroundNode = _rootNode.FindByIdAndVerify<AbstractNode>("background");
        }

        public void SetDescription(string description)
        {
            _txt.SetText(description);
        }
        
        public void SetInnerViewFactory(Func<Size, IContentView> viewFactory)
        {
            // The content is created at whatever size the placeholder has when this runs, so a
            // later change to the placeholder does not resize it.
            _img_ph.AddChild(viewFactory(_img_ph.BoundingRect.Size()));
        }
        
        public void HideItemBackground()
        {
            _backgroundNode.Hidden = true;
        }

        protected override void InitializeComponents()
        {
            // These lookups fill the fields that SetDescription and SetInnerViewFactory use, so
            // both methods depend on InitializeComponents having run first.
            _background = _rootNode.FindById<NinePatchNode>("background");
            _img_ph = _rootNode.FindById<ControlNode>("img_ph");
            _txt = _rootNode.FindById<BitmapTextNode>("txt");
            base.InitializeComponents();
        }
    }
}
