/*
 * A table cell view that shows one stamp by loading its scene as a remote resource inside the
 * template's stamp placeholder. The constructor attaches a remote resource node to the
 * placeholder, and SetData points that node at the model's resource path. The cell's item size is
 * taken from the placeholder's bounds.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Collections.Generic;


namespace BB.Features.Passport.Tabs.UserInfo.Stamps.Views
{
    [SceneResource("external/features/passport/passport", "stamp_template.object")]
    internal class StampTemplateView : UiControl, IStampTemplateView, IDataView<StampViewModel>
    {
        private ControlNode _stamp_ph;

        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;



        public StampTemplateView(Monosyne.Scene.V3.ContainerNode rootNode,
                                 Monosyne.Content.IHierarchicContentManager contentManager,
                                 IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
            _stamp_ph.AddChild(_remoteResourceNode);

            // Only the root node is exposed as the cell's visuals.
            Views = new[] { rootNode };
        }



        public IReadOnlyList<GameComponent> Views { get; }

        public Size ItemSize => _stamp_ph.BoundingRect.Size();



        public void SetData(StampViewModel model, int tag = 0)
        {
            _remoteResourceNode.Path = model.ResourcePath;
        }

        protected override void InitializeComponents()
        {
            // The placeholder is found by its scene id; the constructor and ItemSize both read it.
            _stamp_ph = _rootNode.FindById<ControlNode>("stamp_ph");

            base.InitializeComponents();
        }
    }
}
