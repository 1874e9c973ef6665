using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Transition2;

using PackageAttributes;
using BB.Features.Infra;
using BB.Features.Models.Collections;
using BB.Features.Passport.Popups.Inventory.CityCollectionItems.Models;

namespace BB.Features.Passport.Popups.Inventory.CityCollectionItems.Views
{
    [SceneResource("external/features/passport/inventory", "new_tab_scene.object")]
    public class CityCollectionItemsView : TableViewBase, ICityCollectionItemsView
    {
        private readonly CityColletionItemBinding _cityColletionItemBinding;
        
        public event Action<CityCollectionItemsType> TabClicked = delegate {};
        public event Action PreviousClicked = delegate {};
        public event Action NextClicked = delegate {};
        public event Action BackClicked = delegate {};

        private readonly IDictionary<CityCollectionItemsType, Action> _changeCollectionStateActions;
        private readonly IDictionary<CityCollectionItemsType, Action> _showTabActions;
        private readonly IDictionary<CityCollectionItemsType, Action> _hideTabActions;

        private CollectionSize _currentCollectionSize;
        private CityCollectionItemsType _activeCollectionItemsType;

        public CityCollectionItemsView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            CityColletionItemBinding cityColletionItemBinding)
            : base(rootNode, contentManager)
        {
            _cityColletionItemBinding = cityColletionItemBinding;

            _changeCollectionStateActions = new Dictionary<CityCollectionItemsType, Action>()
            {
                { CityCollectionItemsType.Bronze, Collections_states_Bronze },
                { CityCollectionItemsType.Silver, Collections_states_Silver },
                { CityCollectionItemsType.Gold  , Collections_states_Gold }
            };

            _showTabActions = new Dictionary<CityCollectionItemsType, Action>()
            {
                { CityCollectionItemsType.Bronze, Btn_tab0_Dim },
                { CityCollectionItemsType.Silver, Btn_tab1_Dim },
                { CityCollectionItemsType.Gold  , Btn_tab2_Dim }
            };

            _hideTabActions = new Dictionary<CityCollectionItemsType, Action>()
            {
                { CityCollectionItemsType.Bronze, Btn_tab0_Up },
                { CityCollectionItemsType.Silver, Btn_tab1_Up },
                { CityCollectionItemsType.Gold  , Btn_tab2_Up }
            };
            
            _btn_tab0.Clicked += () => TabClicked(CityCollectionItemsType.Bronze);
            _btn_tab1.Clicked += () => TabClicked(CityCollectionItemsType.Silver);
            _btn_tab2.Clicked += () => TabClicked(CityCollectionItemsType.Gold);

            _btn_left.Clicked += () => PreviousClicked();
            _btn_right.Clicked += () => NextClicked();
            _button_back.Clicked += () => BackClicked();
        }

        public CityCollectionItemsType ActiveCollectionItemsType
        {
            set
            {
                if (value == CityCollectionItemsType.NotSet) throw new InvalidOperationException();
                if (_activeCollectionItemsType == value) return;

                if (_activeCollectionItemsType != CityCollectionItemsType.NotSet)
                {
                    _hideTabActions[_activeCollectionItemsType]();
                }

                _showTabActions[value]();
                _changeCollectionStateActions[value]();
                
                _activeCollectionItemsType = value;
            }
        }
        
        public ICityCollectionItemsView WithCollectionSize(CollectionSize collectionSize)
        {
            if (collectionSize == CollectionSize.NotSet) throw new InvalidOperationException();

            var hasTiers = collectionSize == CollectionSize.SmallByTier;

            _btn_tab0.Visible = hasTiers;
            _btn_tab1.Visible = hasTiers;
            _btn_tab2.Visible = hasTiers;

            if (hasTiers)
            {
                if(_activeCollectionItemsType != CityCollectionItemsType.NotSet)
                _changeCollectionStateActions[_activeCollectionItemsType]();
            }
            else
            {
                Collections_states_Hide();
            }

            if (collectionSize != _currentCollectionSize)
            {
                var wasBigTable = _currentCollectionSize == CollectionSize.Big;
                var isBigTable = collectionSize == CollectionSize.Big;

                if (wasBigTable != isBigTable || _currentCollectionSize == CollectionSize.NotSet)
                {
                    if (isBigTable)
                    {
                        Placeholder_states_BigPh();
                    }

                    else
                    {
                        Placeholder_states_SmallPh();
                    }

                    var layoutSize = LayoutSize.GetLayoutSizeFor(collectionSize);
                    InitializeTableNode(layoutSize.Rows, layoutSize.Columns);
                }
            }

            _currentCollectionSize = collectionSize;
            return this;
        }

        public ICityCollectionItemsView WithNavigationVisibility(bool isPreviousVisible, bool isNextVisible)
        {
            _btn_left.Visible = isPreviousVisible;
            _btn_right.Visible = isNextVisible;
            return this;
        }

        private void InitializeTableNode(int rows, int columns)
        {
            InitializeTableNode(
                _placeholder,
                _cityColletionItemBinding,
                Monosyne.Utils.ResizeMode.MatchParent,
                Monosyne.Utils.ResizeMode.MatchParent,
                _placeholder.BoundingRect.Height / rows,
                _placeholder.BoundingRect.Width / columns);
        }

        private void Btn_tab2_Up() => _btn_tab2.StateMachine.SendEvent("up");
        private Task Btn_tab2_Up_Async() => SendEventAsync(_btn_tab2, "up");
        private void Btn_tab2_Dim() => _btn_tab2.StateMachine.SendEvent("dim");
        private Task Btn_tab2_Dim_Async() => SendEventAsync(_btn_tab2, "dim");
        private void Btn_tab1_Up() => _btn_tab1.StateMachine.SendEvent("up");
        private Task Btn_tab1_Up_Async() => SendEventAsync(_btn_tab1, "up");
        private void Btn_tab1_Dim() => _btn_tab1.StateMachine.SendEvent("dim");
        private Task Btn_tab1_Dim_Async() => SendEventAsync(_btn_tab1, "dim");
        private void Btn_tab0_Up() => _btn_tab0.StateMachine.SendEvent("up");
        private Task Btn_tab0_Up_Async() => SendEventAsync(_btn_tab0, "up");
        private void Btn_tab0_Dim() => _btn_tab0.StateMachine.SendEvent("dim");
        private Task Btn_tab0_Dim_Async() => SendEventAsync(_btn_tab0, "dim");
        private void Collections_states_Bronze() => _collections_states.StateMachine.SendEvent("bronze");
        private Task Collections_states_Bronze_Async() => SendEventAsync(_collections_states, "bronze");
        private void Collections_states_Silver() => _collections_states.StateMachine.SendEvent("silver");
        private Task Collections_states_Silver_Async() => SendEventAsync(_collections_states, "silver");
        private void Collections_states_Gold() => _collections_states.StateMachine.SendEvent("gold");
        private Task Collections_states_Gold_Async() => SendEventAsync(_collections_states, "gold");
        private void Collections_states_Hide() => _collections_states.StateMachine.SendEvent("hide");
        private Task Collections_states_Hide_Async() => SendEventAsync(_collections_states, "hide");
        private void Placeholder_states_BigPh() => _placeholder_states.StateMachine.SendEvent("big_ph");
        private Task Placeholder_states_BigPh_Async() => SendEventAsync(_placeholder_states, "big_ph");
        private void Placeholder_states_SmallPh() => _placeholder_states.StateMachine.SendEvent("small_ph");
        private Task Placeholder_states_SmallPh_Async() => SendEventAsync(_placeholder_states, "small_ph");
        private void Button_back_Up() => _button_back.StateMachine.SendEvent("up");
        private Task Button_back_Up_Async() => SendEventAsync(_button_back, "up");
        private void Btn_right_Up() => _btn_right.StateMachine.SendEvent("up");
        private Task Btn_right_Up_Async() => SendEventAsync(_btn_right, "up");
        private void Btn_left_Up() => _btn_left.StateMachine.SendEvent("up");
        private Task Btn_left_Up_Async() => SendEventAsync(_btn_left, "up");
        protected override void InitializeComponents()
        {
            _btn_tab2 = _rootNode.FindById<ButtonNode>("btn_tab2");
            _btn_tab1 = _rootNode.FindById<ButtonNode>("btn_tab1");
            _btn_tab0 = _rootNode.FindById<ButtonNode>("btn_tab0");
            _left_panel_mc = _rootNode.FindById<ControlNode>("left_panel_mc");
            _collections_states = _rootNode.FindById<ControlNode>("collections_states");
            _logo_placeholder = _rootNode.FindById<ControlNode>("logo_placeholder");
            _stars_progress_ph = _rootNode.FindById<ControlNode>("stars_progress_ph");
            _placeholder_states = _rootNode.FindById<ControlNode>("placeholder_states");
            _button_back = _rootNode.FindById<ButtonNode>("button_back");
            _btn_right = _rootNode.FindById<ButtonNode>("btn_right");
            _btn_left = _rootNode.FindById<ButtonNode>("btn_left");
            _data_inner = _left_panel_mc.FindById<MultilineTtfTextNode>("data_inner");
            _doubers_ph = _left_panel_mc.FindById<ControlNode>("doubers_ph");
            _rewards_ph = _left_panel_mc.FindById<ControlNode>("rewards_ph");
            _stamp_ph = _left_panel_mc.FindById<ControlNode>("stamp_ph");
            _collections_score = _collections_states.FindById<BitmapTextNode>("collections_score");
            _placeholder = _placeholder_states.FindById<ContainerNode>("placeholder");
            base.InitializeComponents();
        }
        #region UI fields
        private ButtonNode _btn_tab2;

        private ButtonNode _btn_tab1;

        private ButtonNode _btn_tab0;

        private ControlNode _left_panel_mc;

        private ControlNode _collections_states;

        private ControlNode _logo_placeholder;

        private ControlNode _stars_progress_ph;

        private ControlNode _placeholder_states;

        private ButtonNode _button_back;

        private ButtonNode _btn_right;

        private ButtonNode _btn_left;

        private MultilineTtfTextNode _data_inner;

        private ControlNode _doubers_ph;

        private ControlNode _rewards_ph;

        private ControlNode _stamp_ph;

        private BitmapTextNode _collections_score;

        private ContainerNode _placeholder;
        #endregion
    }
}
