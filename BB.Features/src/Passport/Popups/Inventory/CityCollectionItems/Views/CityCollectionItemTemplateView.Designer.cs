using BB.Assets;
using BB.Assets.Download;
using BB.Features.Passport.Popups.Inventory.CityCollectionItems.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Transition2;
using PackageAttributes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Passport.Popups.Inventory.CityCollectionItems.Views
{
    [SceneResource("external/features/passport/inventory", "city_card_scene.object")]
    public class CityCollectionItemTemplateView : UiControl, IDataView<CityCollectionItemViewModel>, IScrollItem
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;

        private CityCollectionItemViewModel _viewModel;

        public CityCollectionItemTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            _collection_placeholder.RemoveFromParentSavingPosition();
            _collection_placeholder.DrawOrder = 0;
            _rootNode.DrawOrder = 1;

            Views = new[] { _collection_placeholder, _rootNode };

            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
            _collection_placeholder.AddChild(_remoteResourceNode);

            _button_scene.Clicked += () => _viewModel.DoClick();
        }

        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize => _rootNode.BoundingRect.Size();

        public void SetData(CityCollectionItemViewModel model, int tag = 0)
        {
            if (_remoteResourceNode == null)
            {
                throw new InvalidOperationException("RemoteResourceNode should be initialized first");
            }

            _viewModel = model;

            _remoteResourceNode.Path = _viewModel.ResourcePath;
            _collection_number.SetText($"#{_viewModel.CollectionNumber}");
        }

        private void Button_scene_Up() => _button_scene.StateMachine.SendEvent("up");
        private Task Button_scene_Up_Async() => SendEventAsync(_button_scene, "up");
        private void Button_scene_Dis() => _button_scene.StateMachine.SendEvent("dis");
        private Task Button_scene_Dis_Async() => SendEventAsync(_button_scene, "dis");

        protected override void OnDispose() => _collection_placeholder.Dispose();

        protected override void InitializeComponents()
        {
            _button_scene = _rootNode.FindById<ButtonNode>("button_scene");
            _collection_placeholder = _button_scene.FindById<ContainerNode>("collection_placeholder");
            _collection_number = _button_scene.FindById<BitmapTextNode>("collection_number");
            base.InitializeComponents();
        }

        #region UI fields
        private ButtonNode _button_scene;

        private ContainerNode _collection_placeholder;

        private BitmapTextNode _collection_number;
        #endregion
    }
}
