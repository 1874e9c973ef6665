/*
 * Scene-backed purchase bundles base view with two content windows under a state-machine node
 * named base. Purchase bundles and tutorial views go into window_0, and info and new segment views
 * go into window_1. Moving between windows sends tran_next, tran_prev or static to the base node's
 * state machine. PurchaseBundlesView always points either to the last added bundles view or to an
 * internal empty rack view.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.NewSegment.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Views;
using BB.MonosyneExt.Utils;
using PackageAttributes;
using BB.ScreenTracking;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views
{
    [SceneResource("builtin/bingo/bff", "base.object")]
    [ScreenTracking("BingoCity")]
    internal class PurchaseBundlesBaseView : UiControl, IPurchaseBundlesBaseView
    {
        private ControlNode _base;
        private ContainerNode _window_0;
        private ContainerNode _window_1;

        /// <summary>
        /// Owned by this view and disposed in OnDispose; it is the fallback value of
        /// PurchaseBundlesView.
        /// </summary>
        private readonly NullPurchaseBundleRackView _nullPurchaseBundleRackView = new NullPurchaseBundleRackView();

        public PurchaseBundlesBaseView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            // The fallback view gets an empty container as its content, and PurchaseBundlesView is
            // never null, even before any bundles view is added.
            _nullPurchaseBundleRackView.SetContent(new ContainerNode(Game, 0));
            PurchaseBundlesView = _nullPurchaseBundleRackView;
        }

        public IPurchaseBundleRackView PurchaseBundlesView { get; private set; }

        protected override void OnDispose()
        {
            base.OnDispose();
            _nullPurchaseBundleRackView.Dispose();
        }

        public void Show()
        {
            Content.Visible = true;
        }

        public void Hide()
        {
            Content.Visible = false;
        }

        public Task NextWindowAsync()
        {
            // Callers that await this wait on SendEventAsync for the tran_next event on the base
            // node.
            return Base_TranNext_Async();
        }

        public Task PrevWindowAsync()
        {
            return Base_TranPrev_Async();
        }

        public void ShowInitialWindow()
        {
            Base_Static();
        }

        public void AddPurchaseBundlesView(IPurchaseBundleRackView view)
        {
            _window_0.AddChild(view);
            PurchaseBundlesView = view;
        }

        public void RemovePurchaseBundlesView(IPurchaseBundleRackView view)
        {
            _window_0.RemoveChild(view);
            // Resets to the fallback whichever view was passed, so removing a view that is not the
            // current one still clears the current one.
            PurchaseBundlesView = _nullPurchaseBundleRackView;
        }

        public void AddInfoView(IInfoRackView rackView) => _window_1.AddChild(rackView);

        public void RemoveInfoView(IInfoRackView rackView) => _window_1.RemoveChild(rackView);

        public void AddNewSegmentView(INewSegmentRackView view) => _window_1.AddChild(view);

        public void RemoveNewSegmentView(INewSegmentRackView view) => _window_1.RemoveChild(view);

        public void AddTutorialView(ITutorialRackView view) => _window_0.AddChild(view);

        public void RemoveTutorialView(ITutorialRackView view) => _window_0.RemoveChild(view);

        private void Base_Static() => BaseStateExtension.SendEvent(_base.StateMachine, "static");

        private Task Base_Static_Async() => SendEventAsync(_base, "static");

        private void Base_TranNext() => BaseStateExtension.SendEvent(_base.StateMachine, "tran_next");

        private Task Base_TranNext_Async() => SendEventAsync(_base, "tran_next");

        private void Base_TranPrev() => BaseStateExtension.SendEvent(_base.StateMachine, "tran_prev");

        private Task Base_TranPrev_Async() => SendEventAsync(_base, "tran_prev");

        protected override void InitializeComponents()
        {
            // These ids are looked up in the scene named by the SceneResource attribute. The
            // window containers are searched under base, and base.InitializeComponents runs only
            // after all three fields are set.
            _base = _rootNode.FindById<ControlNode>("base");
            _window_0 = _base.FindById<ContainerNode>("window_0");
            _window_1 = _base.FindById<ContainerNode>("window_1");
            base.InitializeComponents();
        }

    }
}
