/*
 * Builds one pooled item cell from three kinds of layer: the selection highlight, the item's views
 * and a click button, all owned by the cell and handed to the table. A button click asks the bound
 * model for selection. SetData rebinds the cell to a new model and moves the SelectedChanged
 * subscription, so the highlight follows only the current model. ShowAsync and HideAsync run the
 * item's animation and attach or detach the click handler, so clicks are acted on only while the
 * cell is shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Joker.Views.Items.Data;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Joker.Views.Items
{
    internal class JokerItemTemplateView : UiControl, IJokerItemTemplateView
    {
        private readonly IJokerSelectionItemView _item;
        private readonly List<GameComponent> _layers;
        private readonly ControlNode _selection;
        private readonly ButtonNode _selectionButton;

        private JokerItemViewModel _viewModel;

        public JokerItemTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IJokerItemViewsFactory itemViewsFactory) : base(rootNode, contentManager)
        {
            var itemNode = rootNode.FindById("item_cont");
            ItemSize = itemNode.BoundingRect.Size();

            var showItemBounds = itemNode.FindById("item_placeholder").BoundingRect.Size();
            _item = itemViewsFactory.CreateSelectionItem(showItemBounds, ItemSize);
            AddOwnership(_item);

            _selection = rootNode.FindById<ControlNode>("select");

            _selection.DrawOrder = int.MaxValue;

            // The highlight is always the first layer; a created fallback button is inserted right
            // after it.
            _layers = new List<GameComponent>() {_selection};

            // When the item exposes several views, the click button is the first ButtonNode found
            // among them; otherwise it is searched for in the single content node.
            if (_item.LayersHolder is IScrollItem scrollItem)
            {
                _layers.AddRange(scrollItem.Views);

                _selectionButton = scrollItem.Views.OfType<AbstractNode>()
                    .SelectMany(v => v.FindByType<ButtonNode>())
                    .FirstOrDefault();
            }
            else
            {
                _layers.Add(_item.Content);
                _selectionButton = _item.Content.FindByType<ButtonNode>().FirstOrDefault();
            }

            if (_selectionButton == null)
            {
                // Fallback button whose touchable area covers the whole item size, drawn just
                // below the highlight.
                _selectionButton = new ButtonNode(Game) {TouchableArea = new Rectangle(ItemSize)};
                _selectionButton.DrawOrder = _selection.DrawOrder - 1;
                _layers.Insert(1, _selectionButton);
            }

            _selectionButton.Clicked += SelectionButtonOnClicked;

            foreach (var layer in _layers)
            {
                AddOwnership(layer);
            }
        }

        public IReadOnlyList<GameComponent> Views => _layers;
        public Size ItemSize { get; }

        public void SetData(JokerItemViewModel model, int tag = 0)
        {
            foreach (var layer in _layers)
            {
                // Detaches the pooled layers from any previous parent while keeping their
                // positions, before the cell is reused for new data.
                if (layer is AbstractNode node && node.HasParent())
                {
                    node.RemoveFromParentSavingPosition();
                }
            }

            if (_viewModel != null)
            {
                _viewModel.SelectedChanged -= ViewModelOnSelectedChanged;
            }
            
            // The static state is set directly on rebinding, while later changes use the show
            // state from ViewModelOnSelectedChanged.
            _selection.ToState(model.IsSelected ? "static" : "default");
            
            _item.SetData(model, tag);
            _viewModel = model;
            
            _viewModel.SelectedChanged += ViewModelOnSelectedChanged;
        }

        public async Task ShowAsync()
        {
            await _item.ShowAsync();
            // Removing before adding keeps exactly one subscription, even though the constructor
            // already subscribed.
            _selectionButton.Clicked -= SelectionButtonOnClicked;
            _selectionButton.Clicked += SelectionButtonOnClicked;
            
            _selection.ToState(_viewModel?.IsSelected ?? false ? "static" : "default");
        }

        public Task HideAsync()
        {
            _selection.ToState("default");
            _selectionButton.Clicked -= SelectionButtonOnClicked;
            
            return _item.HideAsync();
        }

        private void ViewModelOnSelectedChanged(bool isSelected)
        {
            _selection.ToState(isSelected ? "show" : "default");
        }

        private void SelectionButtonOnClicked()
        {
            _viewModel?.RequestSelection();
        }
    }
}
