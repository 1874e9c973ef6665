/*
 * Refund popup view backed by a scene resource. InitializeComponents finds each named node by id,
 * nesting the lookups under their parent nodes. Write-only properties then push text, visibility,
 * credits and the postcard path into those nodes. Setting PopupMode drives two state machines:
 * refund_popup switches between its regular and collection layouts, and refund shows the matching
 * credit, free-round or collection content. Collection components go into placeholders chosen by
 * collection size or item count. ShowSpinner blocks input and shows a spinner over the thanks
 * button until the returned handle is disposed.
 */
using System;
using Monosyne;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using BB;
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Features.Resources.Remote;
using BB.Features.RoundResults.View.Components;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Fsm;
using PackageAttributes;
using Core.Utils;

namespace BB.Features.CityDisconnect.Popups.View
{
    [SceneResource("builtin/features/popups/shared/refund_collections", "scene.object")]
    public class RoundRefundPopup : PopupWithFrame<Unit>, IRoundRefundPopup
    {
        /// <summary>
        /// Created in the constructor and attached under _postcard_placeholder. PostcardPath only
        /// changes its Path.
        /// </summary>
        private readonly RemoteResourceNode<RemoteResourceContentView> _postcardNode;
        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// Holds the last assigned mode. It is read only by SetupPopupStates.
        /// </summary>
        private RoundRefundPopupMode _popupMode;
        /// <summary>
        /// Each node field below is assigned in InitializeComponents by looking up the id that
        /// matches its name.
        /// </summary>
        private ControlNode _refund_popup;
        private ButtonNode _thanks;
        private TtfTextNode _bottom;
        private MultilineTtfTextNode _mid;
        private TtfTextNode _top;
        private ControlNode _refund;
        private ContainerNode _postcard_placeholder;
        private BitmapTextNode _btn_title;
        private SoundNode _mc_sfxButtonSound;
        private BitmapTextNode _credits;
        private ControlNode _cards_tiers;
        private ContainerNode _components_ph;
        private ContainerNode _level_progress_ph;
        private ContainerNode _cards_ph;
        private ContainerNode _cards_6_ph;
        private ContainerNode _cards_9_ph;
        private ContainerNode _cards_12_ph;
        private ContainerNode _puzzle_ph_16;
        private ContainerNode _puzzle_ph_12;
        private ContainerNode _puzzle_ph_9;
        private ContainerNode _puzzle_ph_6;
        private ContainerNode _pz_tiers_ph;
        private ContainerNode _tiers_ph;
        private LinearLayoutGroupNode _components_layout;

        /// <summary>
        /// Starting with an empty delegate lets the thanks handler invoke Clicked without a null
        /// check when nobody has subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        public RoundRefundPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            IRemoteResourceLoader loader,
            IOverlayFactory overlayFactory,
            IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager, uiFactory)
        {
            _overlayFactory = overlayFactory;
            HideCloseButton();
            // The thanks button is the control whose clicks surface as Clicked, because the close
            // button is hidden just above.
            _thanks.Clicked += () => Clicked();
            // The Enter key triggers the thanks button only when the keyboard settings ask for it.
            _thanks.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
            // The body already uses _thanks and _postcard_placeholder, so InitializeComponents
            // must have filled them before this runs.
            _postcardNode = new RemoteResourceNode<RemoteResourceContentView>(Game, loader, true);
            _postcard_placeholder.AddChild(_postcardNode);
        }

        /// <summary>
        /// Exposes the pz_tiers_ph node so callers can put the collection/puzzle switcher into it.
        /// </summary>
        public ContainerNode CollectionPuzzleSwitcherHolder
        {
            get { return _pz_tiers_ph; }
        }

        /// <summary>
        /// Each assignment immediately re-sends the state events. The scene nodes must therefore
        /// exist, and the assigned mode must be one SetupPopupStates handles.
        /// </summary>
        public RoundRefundPopupMode PopupMode
        {
            set
            {
                _popupMode = value;
                SetupPopupStates();
            }
        }

        public string PostcardPath
        {
            set { _postcardNode.Path = value; }
        }

        public string HeaderText
        {
            set { _top.SetText(value); }
        }

        public string SubHeaderText
        {
            set { _mid.SetText(value); }
        }

        public string FooterText
        {
            set { _bottom.SetText(value); }
        }

        public bool HeaderVisibility
        {
            set
            {
                _top.Visible = value;
            }
        }

        public bool FooterVisibility
        {
            set
            {
                _bottom.Visible = value;
            }
        }

        public long CreditsSum
        {
            set { _credits.ChangeText(value.ToCommaSeparatedString()); }
        }

        /// <summary>
        /// Centres a temporary node on the thanks button's touchable area and hosts the spinner
        /// there. An invisible overlay is shown over the given context at the same time. Disposing
        /// the returned composite disposes the overlay, the spinner and the removal of the
        /// placeholder node.
        /// </summary>
        public IDisposable ShowSpinner(IViewContext context)
        {
            var spinnerPlaceholder = new ContainerNode(_thanks.Game)
            {
                TransformModel =
                {
                    Position = _thanks.TouchableArea.GetMidpoint()
                },
                Id = "RoundRefundPopup.spinnerPlaceholder"
            };
            _thanks.AddChild(spinnerPlaceholder);

            var disposable = new Disposable(() => _thanks.RemoveChild(spinnerPlaceholder));

            return new CompositeDisposable(
                _overlayFactory.Show(context, OverlaySettings.InvisibleOverlay),
                _overlayFactory.ShowSpinner(spinnerPlaceholder),
                disposable
            );
        }

        /// <summary>
        /// Switches cards_tiers to its "tiers" state. HideTiersSwitcherHolder switches it back with
        /// "default".
        /// </summary>
        public void ShowTiersSwitcherHolder()
        {
            Cards_tiers_Tiers();
        }

        public void HideTiersSwitcherHolder()
        {
            Cards_tiers_Default();
        }

        /// <summary>
        /// The id is built from the count. For example, 9 looks up "puzzle_ph_9".
        /// InitializeComponents looks up only 6, 9, 12 and 16, and any count whose lookup yields
        /// null, such as 10, falls back to _cards_ph.
        /// </summary>
        public ContainerNode GetCollectionPuzzlePlaceholder(int itemsCount)
        {
            var puzzlePlaceholder = _cards_tiers.FindById<ContainerNode>($"puzzle_ph_{itemsCount}");

            return puzzlePlaceholder ?? _cards_ph;
        }

        /// <summary>
        /// When the component has a levels slider, it is scaled into _tiers_ph with letterboxing.
        /// The component itself always goes into the placeholder for its size.
        /// </summary>
        public void AddCollectionComponent(ICollectionsTableRoundResultViewComponent component, CollectionSize collectionSize)
        {
            if (component.TryGetCityLevelsSliderBarView(out var levelsSlider))
            {
                _tiers_ph.AddWithScaling(levelsSlider, StretchMode.LetterBox);
            }

            GetPlaceholder(collectionSize).AddChild(component);
        }

        /// <summary>
        /// Callers can size a component to fit before adding it. This uses the same
        /// size-to-placeholder mapping as AddCollectionComponent.
        /// </summary>
        public Size GetCollectionPlaceholderSize(CollectionSize size)
        {
            return GetPlaceholder(size).BoundingRect.Size();
        }

        /// <summary>
        /// Small, SmallByTier and any unlisted size map to the 6-card placeholder.
        /// FasterProgression maps to 9 cards and Big to 12.
        /// </summary>
        private ContainerNode GetPlaceholder(CollectionSize size)
        {
            switch (size)
            {
                case CollectionSize.Small:
                    return _cards_6_ph;

                case CollectionSize.SmallByTier:
                    return _cards_6_ph;

                case CollectionSize.FasterProgression:
                    return _cards_9_ph;

                case CollectionSize.Big:
                    return _cards_12_ph;

                default:
                    return _cards_6_ph;
            }
        }

        /// <summary>
        /// The Collections flag picks the refund_popup layout first. The exact mode value then
        /// picks the refund content. A value the switch does not list, such as Collections on its
        /// own, throws ArgumentOutOfRangeException after the layout event has already been sent.
        /// </summary>
        private void SetupPopupStates()
        {
            if (_popupMode.HasFlag(RoundRefundPopupMode.Collections))
            {
                Refund_popup_Collection();
            }
            else
            {
                Refund_popup_Regular();
            }

            switch (_popupMode)
            {
                case RoundRefundPopupMode.Credits:
                    Refund_Credits();
                    break;
                case RoundRefundPopupMode.FreeRound:
                    Refund_Freeround();
                    break;
                case RoundRefundPopupMode.CreditsAndFreeround:
                    Refund_CreditsFreeround();
                    break;
                case RoundRefundPopupMode.CreditsAndCollections:
                    Refund_CreditsCollections();
                    break;
                case RoundRefundPopupMode.FreeroundAndCollections:
                    Refund_FreeroundCollections();
                    break;
                case RoundRefundPopupMode.CreditsAndFreeroundAndCollections:
                    Refund_CreditsFreeroundCollections();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(_popupMode), _popupMode, "Not supported");
            }
        }

        /// <summary>
        /// Each helper sends one named event to a node's state machine. Its async twin returns the
        /// Task from SendEventAsync for the same event.
        /// </summary>
        private void Refund_popup_Regular()
        {
            _refund_popup.StateMachine.SendEvent("regular");
        }

        private System.Threading.Tasks.Task Refund_popup_Regular_Async()
        {
            return SendEventAsync(_refund_popup, "regular");
        }

        private void Refund_popup_Collection()
        {
            _refund_popup.StateMachine.SendEvent("collection");
        }

        private System.Threading.Tasks.Task Refund_popup_Collection_Async()
        {
            return SendEventAsync(_refund_popup, "collection");
        }

        /// <summary>
        /// refund_popup receives "last_round", while the refund node's helper below sends
        /// "lastround". Each string has to match the event its own node's state machine expects.
        /// </summary>
        private void Refund_popup_LastRound()
        {
            _refund_popup.StateMachine.SendEvent("last_round");
        }

        private System.Threading.Tasks.Task Refund_popup_LastRound_Async()
        {
            return SendEventAsync(_refund_popup, "last_round");
        }

        private void Thanks_Up()
        {
            _thanks.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Thanks_Up_Async()
        {
            return SendEventAsync(_thanks, "up");
        }

        private void Refund_Credits()
        {
            _refund.StateMachine.SendEvent("credits");
        }

        private System.Threading.Tasks.Task Refund_Credits_Async()
        {
            return SendEventAsync(_refund, "credits");
        }

        private void Refund_Freeround()
        {
            _refund.StateMachine.SendEvent("freeround");
        }

        private System.Threading.Tasks.Task Refund_Freeround_Async()
        {
            return SendEventAsync(_refund, "freeround");
        }

        private void Refund_CreditsFreeround()
        {
            _refund.StateMachine.SendEvent("credits_freeround");
        }

        private System.Threading.Tasks.Task Refund_CreditsFreeround_Async()
        {
            return SendEventAsync(_refund, "credits_freeround");
        }

        private void Refund_CreditsFreeroundCollections()
        {
            _refund.StateMachine.SendEvent("credits_freeround_collections");
        }

        private System.Threading.Tasks.Task Refund_CreditsFreeroundCollections_Async()
        {
            return SendEventAsync(_refund, "credits_freeround_collections");
        }

        private void Refund_CreditsCollections()
        {
            _refund.StateMachine.SendEvent("credits_collections");
        }

        private System.Threading.Tasks.Task Refund_CreditsCollections_Async()
        {
            return SendEventAsync(_refund, "credits_collections");
        }

        private void Refund_FreeroundCollections()
        {
            _refund.StateMachine.SendEvent("freeround_collections");
        }

        private System.Threading.Tasks.Task Refund_FreeroundCollections_Async()
        {
            return SendEventAsync(_refund, "freeround_collections");
        }

        private void Refund_Lastround()
        {
            _refund.StateMachine.SendEvent("lastround");
        }

        private System.Threading.Tasks.Task Refund_Lastround_Async()
        {
            return SendEventAsync(_refund, "lastround");
        }

        private void Cards_tiers_Default()
        {
            _cards_tiers.StateMachine.SendEvent("default");
        }

        private System.Threading.Tasks.Task Cards_tiers_Default_Async()
        {
            return SendEventAsync(_cards_tiers, "default");
        }

        private void Cards_tiers_Tiers()
        {
            _cards_tiers.StateMachine.SendEvent("tiers");
        }

        private System.Threading.Tasks.Task Cards_tiers_Tiers_Async()
        {
            return SendEventAsync(_cards_tiers, "tiers");
        }

        /// <summary>
        /// The lookups are nested, so each parent (refund_popup, thanks, refund, cards_tiers,
        /// components_ph) must be found before its children are searched. The base initialisation
        /// runs only after all fields are set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _refund_popup = _rootNode.FindById<ControlNode>("refund_popup");
            _thanks = _refund_popup.FindById<ButtonNode>("thanks");
            _bottom = _refund_popup.FindById<TtfTextNode>("bottom");
            _mid = _refund_popup.FindById<MultilineTtfTextNode>("mid");
            _top = _refund_popup.FindById<TtfTextNode>("top");
            _refund = _refund_popup.FindById<ControlNode>("refund");
            _postcard_placeholder = _refund_popup.FindById<ContainerNode>("postcard_placeholder");
            _btn_title = _thanks.FindById<BitmapTextNode>("btn_title");
            _mc_sfxButtonSound = _thanks.FindById<SoundNode>("mc_sfxButtonSound");
            _credits = _refund.FindById<BitmapTextNode>("credits");
            _cards_tiers = _refund.FindById<ControlNode>("cards_tiers");
            _components_ph = _refund.FindById<ContainerNode>("components_ph");
            _level_progress_ph = _refund.FindById<ContainerNode>("level_progress_ph");
            _cards_ph = _cards_tiers.FindById<ContainerNode>("cards_ph");
            _cards_6_ph = _cards_tiers.FindById<ContainerNode>("cards_6_ph");
            _cards_9_ph = _cards_tiers.FindById<ContainerNode>("cards_9_ph");
            _cards_12_ph = _cards_tiers.FindById<ContainerNode>("cards_12_ph");
            _puzzle_ph_16 = _cards_tiers.FindById<ContainerNode>("puzzle_ph_16");
            _puzzle_ph_12 = _cards_tiers.FindById<ContainerNode>("puzzle_ph_12");
            _puzzle_ph_9 = _cards_tiers.FindById<ContainerNode>("puzzle_ph_9");
            _puzzle_ph_6 = _cards_tiers.FindById<ContainerNode>("puzzle_ph_6");
            _pz_tiers_ph = _cards_tiers.FindById<ContainerNode>("pz_tiers_ph");
            _tiers_ph = _cards_tiers.FindById<ContainerNode>("tiers_ph");
            _components_layout = _components_ph.FindById<LinearLayoutGroupNode>("components_layout");
            base.InitializeComponents();
        }
    }
}
