/*
 * Shows the free-round popup from a scene resource. The constructor makes the play button close
 * the popup with Play, adds an optional Enter-key handler, and places a remote postcard node over
 * the placeholder. Write-only properties then fill in the texts, postcard path and locked state.
 * The constructor uses node fields that are assigned only in InitializeComponents, so those
 * lookups must already have run when the constructor body starts.
 */
namespace BB.Features.CityFreeRounds.Views
{
    using BB.Assets.Download;
    using BB.Features.Resources.Remote;
    using BB.Features.Utils;
    using BB.Features.Views.Generic;
    using BB.MonosyneExt;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Utils;
    using PackageAttributes;
    using System.Threading.Tasks;
    using BB.Utils;
    using BB.Assets;

    [SceneResource("builtin/features/popups/shared/free_round", "scene.object")]
    public class FreeRoundPopup : PopupWithFrame<FreeRoundPopupResult>, IFreeRoundPopup
    {
        private const string PopupTitle = "Free Round!";
        private const string CityFreeRoundReceivedMessageFormat = "You've received a FREE Round in {0}!";
        private const string CompleteCityFormat = "Complete {0}";
        private const string FreeRoundExpiresInFormat = "Free Round expires in {0}";

        public FreeRoundPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IRemoteResourceLoader remoteResourceLoader, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, uiFactory)
        {
            Title = PopupTitle;
            HandleCloseButton(_play_now_btn, FreeRoundPopupResult.Play);
            _play_now_btn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
            // The postcard image is loaded remotely into a node that fills the placeholder's
            // bounds; its path is only set later through PostcardUri.
            var postcardNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader) { StretchMode = Monosyne.Renderers.StretchMode.Fill };
            postcardNode.BoundingRect = _postcard_placeholder.BoundingRect;
            _postcardNode = postcardNode;
            _postcard_placeholder.AddChild(_postcardNode);
        }

        protected override Controllers.CancelResult OnBackButton()
        {
            // Back closes the popup with None only when cancelling is allowed; in both cases
            // CancelResult is returned.
            if (CancelResult != Controllers.CancelResult.None)
            {
                DoClose(FreeRoundPopupResult.None);
            }

            return CancelResult;
        }

        /// <summary>
        /// Each setter applies its value right away by formatting a text node or sending a state
        /// event.
        /// </summary>
        public string PostcardUri { set { _postcardNode.Path = value; } }

        public string CityName { set { _subheader_txt.SetText(string.Format(CityFreeRoundReceivedMessageFormat, value)); } }
        public string RequiredCityName { set { _complete_city.SetText(string.Format(CompleteCityFormat, value)); } }
        /// <summary>
        /// True sends "locked" to the city_state state machine and false sends "unlocked".
        /// </summary>
        public bool IsCityLocked { set { if (value) City_state_Locked(); else City_state_Unlocked(); } }

        public long RemainingTime
        {
            set
            {
                // The value goes unchanged to TimeFormatter, so its unit is whatever that
                // formatter expects.
                var formattedTime = TimeFormatter.ToMajorAndMinorDescriptionString(value);
                _expires_timer.SetText(string.Format(FreeRoundExpiresInFormat, formattedTime));
            }
        }

        private void Play_now_btn_Up() { _play_now_btn.StateMachine.SendEvent("up"); }
        /// <summary>
        /// The async variants send the same event through SendEventAsync so callers can await it.
        /// </summary>
        private Task Play_now_btn_Up_Async() { return SendEventAsync(_play_now_btn, "up"); }

        private void City_state_Unlocked() { _city_state.StateMachine.SendEvent("unlocked"); }
        private Task City_state_Unlocked_Async() { return SendEventAsync(_city_state, "unlocked"); }

        private void City_state_Locked() { _city_state.StateMachine.SendEvent("locked"); }
        private Task City_state_Locked_Async() { return SendEventAsync(_city_state, "locked"); }

        protected override void InitializeComponents()
        {
            _play_now_btn = _rootNode.FindById<ButtonNode>("play_now_btn");
            _expires_timer = _rootNode.FindById<BitmapTextNode>("expires_timer");
            _postcard_placeholder = _rootNode.FindById<ControlNode>("postcard_placeholder");
            _city_state = _rootNode.FindById<ControlNode>("city_state");
            _subheader_txt = _rootNode.FindById<BitmapTextNode>("subheader_txt");
            // The sound node is looked up under the play button and complete_city under
            // city_state, not from the root.
            _mc_sfxButtonSound = _play_now_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _complete_city = _city_state.FindById<BitmapTextNode>("complete_city");

            base.InitializeComponents();
        }

#pragma warning disable 0414, 0649

        // references
        private readonly RemoteResourceNode<RemoteResourceContentView> _postcardNode;

        /// <summary>
        /// These fields are filled from the scene by id in InitializeComponents.
        /// </summary>
        private ButtonNode _play_now_btn;
        private BitmapTextNode _expires_timer;
        private ControlNode _postcard_placeholder;
        private ControlNode _city_state;
        private BitmapTextNode _subheader_txt;
        private SoundNode _mc_sfxButtonSound;
        private BitmapTextNode _complete_city;

#pragma warning restore 0414, 0649
    }
}
