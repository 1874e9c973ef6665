/*
 * Hosts the purchase-bundle rack screen. It binds named nodes from a scene resource and routes
 * them through holder properties, layered placeholders and forwarded events. It delegates all
 * mode-selection work to an IModeSelectorView attached through WithModeSelector, and re-raises
 * that view's increase and decrease events as its own. A select-bundle rack view can be swapped in
 * and out under the card-selection holder, with a null-object rack view standing in whenever none
 * is attached. Background and button styling are driven by sending named events to the scene's
 * state machines.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    [SceneResource("builtin/bingo/bff", "window_progress#.object")]
    [SuppressMessage("ReSharper", "ConvertToAutoProperty")]
    internal class PurchaseBundleRackView : UiControl, IPurchaseBundleRackView
    {
        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does nothing
        /// instead of throwing a NullReferenceException.
        /// </summary>
        public event Action RoomInfoButtonClicked = () => { };
        public event Action<int> ModeIncreased = (a) => { };
        public event Action<int> ModeDecreased = (a) => { };

        private readonly NullSelectBundleRackView _nullSelectBundleRackView = new NullSelectBundleRackView();
        /// <summary>
        /// Returned by ModeSelectorCardDiscountComponent while no mode selector has been attached,
        /// so callers never receive null.
        /// </summary>
        private readonly IModeSelectorCardDiscountComponent _nullModeSelectorCardDiscountComponent = new NullModeSelectorCardDiscountComponent();
        /// <summary>
        /// Layer index to placeholder node: index 0 and 1 here, only index 0 in the under array;
        /// any other index throws IndexOutOfRangeException in the getters below.
        /// </summary>
        private readonly ContainerNode[] _overCardSelectionRackHolderLayers;
        private readonly ContainerNode[] _underCardSelectionRackHolderLayers;

        /// <summary>
        /// Set only through the DataModel property, which forwards each value to the mode selector.
        /// </summary>
        private ModeProgressDataModel _dataModel;
        /// <summary>
        /// Null until WithModeSelector is called; every member that forwards to it except
        /// ModeSelectorCardDiscountComponent dereferences it directly, so WithModeSelector must run
        /// first.
        /// </summary>
        private IModeSelectorView _modesSelectorView;

        public PurchaseBundleRackView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The arrays copy the placeholder field values as they are when this body runs;
            // assigning those fields again later does not update the arrays.
            _overCardSelectionRackHolderLayers = new[]
            {
                _over_content_layer_0_ph,
                _over_content_layer_1_ph
            };
            _underCardSelectionRackHolderLayers = new[]
            {
                _under_content_ph
            };
            // Gives the null rack view a detached content node, so it has content before being
            // exposed as the current rack view.
            _nullSelectBundleRackView.SetContent(new ContainerNode(Game));
            SelectBundleRackView = _nullSelectBundleRackView;
            // Forwards the info button's click as RoomInfoButtonClicked; the handler stays
            // attached for the life of the button.
            _btn_info.Clicked += () => { RoomInfoButtonClicked(); };
        }
        
        /// <summary>
        /// The same node that AddSelectBundlesView and RemoveSelectBundleView attach rack views to,
        /// and that SetButtonTitlesVisibility searches.
        /// </summary>
        public ContainerNode OverCardSelectionHolder => _card_selection_ph;
        public ContainerNode UnderCardSelectionHolder => _under_card_selection_ph;
        public ContainerNode WaitRackContentHolder => _content_ph;
        public ContainerNode BadgePlaceholder => _badge_ph;
        public ContainerNode SecondChanceBadgePlaceholder => _second_chance_ph;
        public ContainerNode BffDiscountWidgetPlaceholder => _bff_widget_ph;
        /// <summary>
        /// Uses the attached mode selector's discount component when a selector exists and returns
        /// one; otherwise falls back to the shared null component.
        /// </summary>
        public IModeSelectorCardDiscountComponent ModeSelectorCardDiscountComponent => _modesSelectorView?.CardDiscountComponent ?? _nullModeSelectorCardDiscountComponent;
        public ISelectBundleRackView SelectBundleRackView { get; private set; }
        public ModeProgressDataModel DataModel
        {
            get => _dataModel;
            // Stores the model and pushes it straight to the mode selector, so this setter throws
            // if WithModeSelector has not been called yet.
            set
            {
                _dataModel = value;
                _modesSelectorView.SetDataModel(_dataModel);
            }
        }

        protected override void OnDispose()
        {
            // The null rack view is never added to the scene tree, so it is disposed here
            // explicitly before base disposal.
            _nullSelectBundleRackView.Dispose();
            base.OnDispose();
        }

        public void SetModesView()
        {
            _modesSelectorView.SetModesView();
        }

        public ContainerNode GetOverCardSelectionRackPlaceholder(int layer = 0)
        {
            return _overCardSelectionRackHolderLayers[layer];
        }

        public ContainerNode GetUnderCardSelectionRackPlaceholder(int layer = 0)
        {
            return _underCardSelectionRackHolderLayers[layer];
        }

        /// <summary>
        /// Attaches the selector under the bundles placeholder and re-raises its mode events as
        /// this view's ModeIncreased and ModeDecreased. It returns this so the call can be chained
        /// after construction.
        /// </summary>
        public IPurchaseBundleRackView WithModeSelector(IModeSelectorView modeSelectorView)
        {
            _modesSelectorView = modeSelectorView;
            _bundles_ph.AddChild(modeSelectorView);
            _modesSelectorView.ModeIncreased += (i) => { ModeIncreased(i); };
            _modesSelectorView.ModeDecreased += (i) => { ModeDecreased(i); };
            return this;
        }

        /// <summary>
        /// Parents the rack view under the card-selection holder and makes it the current
        /// SelectBundleRackView.
        /// </summary>
        public void AddSelectBundlesView(ISelectBundleRackView rackView)
        {
            OverCardSelectionHolder.AddChild(rackView);
            SelectBundleRackView = rackView;
        }

        public void RemoveSelectBundleView(ISelectBundleRackView rackView)
        {
            OverCardSelectionHolder.RemoveChild(rackView);
            SelectBundleRackView = _nullSelectBundleRackView;
        }

        /// <summary>
        /// Toggles only the root content's visibility; the node tree and its state are kept as they
        /// are.
        /// </summary>
        public void Show()
        {
            Content.Visible = true;
        }

        public void Hide()
        {
            Content.Visible = false;
        }

        public void ShowButtons()
        {
            _modesSelectorView.ShowButtons();
        }

        public void HideButtons()
        {
            _modesSelectorView.HideButtons();
        }

        public void SetHeaderText(string text)
        {
            _ribbon_txt.SetText(text);
        }

        public void PlayUnlockModeAnimation(int modeIndex)
        {
            _modesSelectorView.PlayUnlockModeAnimation(modeIndex);
        }

        /// <summary>
        /// Exactly one ribbon background sprite is made visible for Event, FreeRound or Default;
        /// any other value hides all three. The switch then sends matching events to the background
        /// and button state machines, with every non-Event, non-FreeRound value taking the normal
        /// branch. For example, FreeRound shows only _bg_free and sends "free" to both _bg_states
        /// and _btn_states.
        /// </summary>
        public void SetBackgroundStyle(BackgroundStyleType style)
        {
            _bg_event.Visible = style == BackgroundStyleType.Event;
            _bg_free.Visible = style == BackgroundStyleType.FreeRound;
            _bg_normal.Visible = style == BackgroundStyleType.Default;
            switch (style)
            {
                case BackgroundStyleType.Event:
                    Bg_states_Event();
                    Btn_states_Event();
                    break;
                case BackgroundStyleType.FreeRound:
                    Bg_states_Free();
                    Btn_states_Free();
                    break;
                default:
                    Bg_states_Normal();
                    Btn_states_Normal();
                    break;
            }
        }

        public void SetPromoLabels(int[] modesIdsWithPromo)
        {
            _modesSelectorView.SetPromoLabels(modesIdsWithPromo);
        }

        public void IncreaseModeAnimated(int modeIndex)
        {
            _modesSelectorView.IncreaseModeTo(modeIndex);
        }

        public void DecreaseModeAnimated(int modeIndex)
        {
            _modesSelectorView.DecreaseModeTo(modeIndex);
        }

        public void SetRibbonVisibility(bool isVisible)
        {
            _ribbon.Visible = isVisible;
        }

        /// <summary>
        /// Finds every ContainerNode with id "bundle_title" under the card-selection holder,
        /// including those inside attached rack views. It affects only nodes present at call time,
        /// so views added later keep their own visibility.
        /// </summary>
        public void SetButtonTitlesVisibility(bool isVisible)
        {
            _card_selection_ph.FindAllById<ContainerNode>("bundle_title")
                .ForEach(x => x.Visible = isVisible);
        }

        /// <summary>
        /// Scene node references, assigned in InitializeComponents by looking up the ids that match
        /// their names.
        /// </summary>
        private ControlNode _bg_states;
        private ControlNode _bundles_ph;
        private ControlNode _under_content_ph;
        private ControlNode _content_states;
        private ControlNode _under_card_selection_ph;
        private ControlNode _card_selection_ph;
        private ControlNode _ribbon;
        private ButtonNode _btn_info;
        private ControlNode _badge_ph;
        private ControlNode _bff_widget_ph;
        private ControlNode _second_chance_ph;
        private ControlNode _over_content_layer_0_ph;
        private ControlNode _over_content_layer_1_ph;
        private ControlNode _video_module;
        private ContainerNode _content_ph;
        private ContainerNode _content_monkeyshakesthetree_ph;
        private ContainerNode _content_moleminer_ph;
        private ContainerNode _content_slots_ph;
        private SpriteLayoutElementNode _bg_event;
        private SpriteLayoutElementNode _bg_free;
        private SpriteLayoutElementNode _bg_normal;
        private BitmapTextNode _ribbon_txt;
        private ControlNode _btn_states;
        private SoundNode _mc_sfxButtonSound;
        private ButtonNode _btn_show_video;
        private ControlNode _popup_video;
        private SoundNode _btn_show_video_mc_sfxButtonSound;
        private TileNode _bg;
        private ButtonNode _btn_ok;
        private ButtonNode _btn_close;
        private ContainerNode _videoLoader;
        private ContainerNode _videoPlaceholder;
        private SoundNode _btn_ok_mc_sfxButtonSound;
        private ContainerNode _btn_close_mc_sfxButtonSound;

        /// <summary>
        /// Each pair below sends one named event to one node's state machine: the plain version
        /// fires it and returns, while the _Async version awaits SendEventAsync on the same node
        /// and event name.
        /// </summary>
        private void Bg_states_Normal()
        {
            _bg_states.StateMachine.SendEvent("normal");
        }

        private async Task Bg_states_Normal_Async()
        {
            await this.SendEventAsync(_bg_states, "normal");
        }

        private void Bg_states_Free()
        {
            _bg_states.StateMachine.SendEvent("free");
        }

        private async Task Bg_states_Free_Async()
        {
            await this.SendEventAsync(_bg_states, "free");
        }

        private void Bg_states_Event()
        {
            _bg_states.StateMachine.SendEvent("event");
        }

        private async Task Bg_states_Event_Async()
        {
            await this.SendEventAsync(_bg_states, "event");
        }

        private void Content_states_Static()
        {
            _content_states.StateMachine.SendEvent("static");
        }

        private async Task Content_states_Static_Async()
        {
            await this.SendEventAsync(_content_states, "static");
        }

        private void Content_states_Show()
        {
            _content_states.StateMachine.SendEvent("show");
        }

        private async Task Content_states_Show_Async()
        {
            await this.SendEventAsync(_content_states, "show");
        }

        private void Content_states_Hide()
        {
            _content_states.StateMachine.SendEvent("hide");
        }

        private async Task Content_states_Hide_Async()
        {
            await this.SendEventAsync(_content_states, "hide");
        }

        private void Btn_info_Up()
        {
            _btn_info.StateMachine.SendEvent("up");
        }

        private async Task Btn_info_Up_Async()
        {
            await this.SendEventAsync(_btn_info, "up");
        }

        private void Btn_info_Hide()
        {
            _btn_info.StateMachine.SendEvent("hide");
        }

        private async Task Btn_info_Hide_Async()
        {
            await this.SendEventAsync(_btn_info, "hide");
        }

        private void Btn_info_Normal()
        {
            _btn_info.StateMachine.SendEvent("normal");
        }

        private async Task Btn_info_Normal_Async()
        {
            await this.SendEventAsync(_btn_info, "normal");
        }

        private void Btn_info_Free()
        {
            _btn_info.StateMachine.SendEvent("free");
        }

        private async Task Btn_info_Free_Async()
        {
            await this.SendEventAsync(_btn_info, "free");
        }

        private void Btn_info_Event()
        {
            _btn_info.StateMachine.SendEvent("event");
        }

        private async Task Btn_info_Event_Async()
        {
            await this.SendEventAsync(_btn_info, "event");
        }

        private void Btn_states_Normal()
        {
            _btn_states.StateMachine.SendEvent("normal");
        }

        private async Task Btn_states_Normal_Async()
        {
            await this.SendEventAsync(_btn_states, "normal");
        }

        private void Btn_states_Free()
        {
            _btn_states.StateMachine.SendEvent("free");
        }

        private async Task Btn_states_Free_Async()
        {
            await this.SendEventAsync(_btn_states, "free");
        }

        private void Btn_states_Event()
        {
            _btn_states.StateMachine.SendEvent("event");
        }

        private async Task Btn_states_Event_Async()
        {
            await this.SendEventAsync(_btn_states, "event");
        }

        private void Video_module_Off()
        {
            _video_module.StateMachine.SendEvent("off");
        }

        private async Task Video_module_Off_Async()
        {
            await this.SendEventAsync(_video_module, "off");
        }

        private void Video_module_OnOn()
        {
            _video_module.StateMachine.SendEvent("on_on");
        }

        private async Task Video_module_OnOn_Async()
        {
            await this.SendEventAsync(_video_module, "on_on");
        }

        private void Btn_show_video_Up()
        {
            _btn_show_video.StateMachine.SendEvent("up");
        }

        private async Task Btn_show_video_Up_Async()
        {
            await this.SendEventAsync(_btn_show_video, "up");
        }

        private void Popup_video_Hide()
        {
            _popup_video.StateMachine.SendEvent("hide");
        }

        private async Task Popup_video_Hide_Async()
        {
            await this.SendEventAsync(_popup_video, "hide");
        }

        private void Popup_video_Show()
        {
            _popup_video.StateMachine.SendEvent("show");
        }

        private async Task Popup_video_Show_Async()
        {
            await this.SendEventAsync(_popup_video, "show");
        }

        private void Btn_ok_Up()
        {
            _btn_ok.StateMachine.SendEvent("up");
        }

        private async Task Btn_ok_Up_Async()
        {
            await this.SendEventAsync(_btn_ok, "up");
        }

        private void Btn_ok_Dis()
        {
            _btn_ok.StateMachine.SendEvent("dis");
        }

        private async Task Btn_ok_Dis_Async()
        {
            await this.SendEventAsync(_btn_ok, "dis");
        }

        private void Btn_ok_Hidden()
        {
            _btn_ok.StateMachine.SendEvent("hidden");
        }

        private async Task Btn_ok_Hidden_Async()
        {
            await this.SendEventAsync(_btn_ok, "hidden");
        }

        private void Btn_close_Up()
        {
            _btn_close.StateMachine.SendEvent("up");
        }

        private async Task Btn_close_Up_Async()
        {
            await this.SendEventAsync(_btn_close, "up");
        }

        /// <summary>
        /// Resolves every node field by id. Parent nodes such as _content_states, _ribbon,
        /// _btn_info, _video_module, _popup_video, _videoLoader and the buttons are found first,
        /// because their children are then looked up inside them.
        /// </summary>
        protected override void InitializeComponents()
        {
            _bg_states = _rootNode.FindById<ControlNode>("bg_states");
            _bundles_ph = _rootNode.FindById<ControlNode>("bundles_ph");
            _under_content_ph = _rootNode.FindById<ControlNode>("under_content_ph");
            _content_states = _rootNode.FindById<ControlNode>("content_states");
            _under_card_selection_ph = _rootNode.FindById<ControlNode>("under_card_selection_ph");
            _card_selection_ph = _rootNode.FindById<ControlNode>("card_selection_ph");
            _ribbon = _rootNode.FindById<ControlNode>("ribbon");
            _btn_info = _rootNode.FindById<ButtonNode>("btn_info");
            _badge_ph = _rootNode.FindById<ControlNode>("badge_ph");
            _bff_widget_ph = _rootNode.FindById<ControlNode>("bff_widget_ph");
            _second_chance_ph = _rootNode.FindById<ControlNode>("second_chance_ph");
            _over_content_layer_0_ph = _rootNode.FindById<ControlNode>("over_content_layer_0_ph");
            _over_content_layer_1_ph = _rootNode.FindById<ControlNode>("over_content_layer_1_ph");
            _video_module = _rootNode.FindById<ControlNode>("video_module");
            // Looked up within _content_states, not the root, so these ids only need to be unique
            // inside that subtree.
            _content_ph = _content_states.FindById<ContainerNode>("content_ph");
            _content_monkeyshakesthetree_ph = _content_states.FindById<ContainerNode>("content_monkeyshakesthetree_ph");
            _content_moleminer_ph = _content_states.FindById<ContainerNode>("content_moleminer_ph");
            _content_slots_ph = _content_states.FindById<ContainerNode>("content_slots_ph");
            _bg_event = _ribbon.FindById<SpriteLayoutElementNode>("bg_event");
            _bg_free = _ribbon.FindById<SpriteLayoutElementNode>("bg_free");
            _bg_normal = _ribbon.FindById<SpriteLayoutElementNode>("bg_normal");
            _ribbon_txt = _ribbon.FindById<BitmapTextNode>("ribbon_txt");
            _btn_states = _btn_info.FindById<ControlNode>("btn_states");
            // The id "mc_sfxButtonSound" appears under several buttons; scoping each lookup to its
            // button picks the matching sound node.
            _mc_sfxButtonSound = _btn_info.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_show_video = _video_module.FindById<ButtonNode>("btn_show_video");
            _popup_video = _video_module.FindById<ControlNode>("popup_video");
            _btn_show_video_mc_sfxButtonSound = _btn_show_video.FindById<SoundNode>("mc_sfxButtonSound");
            _bg = _popup_video.FindById<TileNode>("bg");
            _btn_ok = _popup_video.FindById<ButtonNode>("btn_ok");
            _btn_close = _popup_video.FindById<ButtonNode>("btn_close");
            _videoLoader = _popup_video.FindById<ContainerNode>("videoLoader");
            _videoPlaceholder = _videoLoader.FindById<ContainerNode>("videoPlaceholder");
            _btn_ok_mc_sfxButtonSound = _btn_ok.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_close_mc_sfxButtonSound = _btn_close.FindById<ContainerNode>("mc_sfxButtonSound");
            // The base initialization runs only after every field here has been assigned.
            base.InitializeComponents();
        }
    }
}
