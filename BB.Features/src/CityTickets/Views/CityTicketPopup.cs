/*
 * Popup that announces a newly available city from its ticket and returns PlayNow or PlayLater.
 * InitializeComponents finds the named nodes in the scene. The constructor binds the two buttons
 * to their results and places a remotely loaded postcard inside the placeholder. The setters then
 * fill in the text, the postcard path, the button layout and an optional stars view. Layout
 * changes are made by sending named events to the state machines of the popup and buttons nodes.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.Communication.StaticData;
using BB.Features.Resources.Remote;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.Features.Stars.Views;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.CityTickets.Views
{
    /// <summary>
    /// The node ids looked up in InitializeComponents belong to this scene resource.
    /// </summary>
    [SceneResource("builtin/features/popups/shared/new_city", "scene.object")]
    public class CityTicketPopup : PopupWithFrame<CityTicketResult>,
        ICityTicketPopup
    {
        /// <summary>
        /// Set at most once through SetStarsView and removed from its placeholder on dispose.
        /// </summary>
        private IStarsView _starsView;
        /// <summary>
        /// Created in the constructor with the placeholder's bounds; TicketUri sets the path it
        /// loads.
        /// </summary>
        private readonly RemoteResourceNode<RemoteResourceContentView> _postcardNode;
        private ControlNode _new_city_popup;
        private ControlNode _buttons;
        private MultilineBitmapTextNode _city_name;
        private ContainerNode _postcard_placeholder;
        private SoundNode _mc_sfxCityUnlockedSound;
        private ContainerNode _stars_ph;
        private ButtonNode _play_later;
        private ButtonNode _play_now;
        private BitmapTextNode _play_later_btn_title;
        private BitmapTextNode _play_now_btn_title;
        private SoundNode _play_later_mc_sfxButtonSound;
        private SoundNode _play_now_mc_sfxButtonSound;

        public CityTicketPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory,
            IRemoteResourceLoader loader) :
            base(rootNode, contentManager, uiFactory)
        {
            // These calls need InitializeComponents to have set the button and placeholder fields
            // before this body runs.
            HandleCloseButton(_play_now, CityTicketResult.PlayNow);
            HandleCloseButton(_play_later, CityTicketResult.PlayLater);
            _postcardNode =
                new RemoteResourceNode<RemoteResourceContentView>(Game, loader);

            _postcard_placeholder.AddChild(_postcardNode);
            _postcardNode.BoundingRect = _postcard_placeholder.BoundingRect;
            ShowCloseButton();
        }


        /// <summary>
        /// Write-only: true sends the buttons node to its two-button state and false to its
        /// one-button state.
        /// </summary>
        public bool ShowPlayNowButton
        {
            set
            {
                if (value)
                {
                    Buttons_ShowTwo();
                }
                else
                {
                    Buttons_ShowOne();
                }
            }
        }

        /// <summary>
        /// Hides the base CityName and adds a suffix to the text, e.g. X becomes "X unlocked!".
        /// </summary>
        public new string CityName
        {
            set { _city_name.SetText(value + " unlocked!"); }
        }

        /// <summary>
        /// True writes a fixed Play Bingo title; false passes the title node to LanguageManager
        /// with localization entry 160.
        /// </summary>
        public bool SetBingoLabel
        {
            set
            {
                if (value)
                {
                    _play_now_btn_title.SetText("Play Bingo");
                }
                else
                {
                    LanguageManager.Localize(_play_now_btn_title, 160);
                }
            }
        }

        /// <summary>
        /// Hides the base CityType and builds the title from the enum name, e.g. CityType.Bingo
        /// gives "New Bingo city Available!".
        /// </summary>
        public new CityType CityType
        {
            set { Title = $"New {value} city Available!"; }
        }

        public string TicketUri
        {
            set { _postcardNode.Path = value; }
        }

        public void SetStarsView(IStarsView starsView)
        {
            // A second stars view is refused with InvalidOperationException rather than replacing
            // the first.
            if (_starsView != null)
            {
                throw new System.InvalidOperationException();
            }

            _starsView = starsView;
            _stars_ph.AddChild(_starsView);
        }

        public void SetStarsLayout()
        {
            New_city_popup_WithStars();
        }

        protected override void OnDispose()
        {
            _stars_ph.RemoveChild(_starsView, ComponentRemoveMode.Silent);
            base.OnDispose();
        }


        /// <summary>
        /// Each state helper sends one event to a node's state machine; its _Async twin returns the
        /// Task from SendEventAsync for the same event.
        /// </summary>
        private void New_city_popup_Default()
        {
            _new_city_popup.StateMachine.SendEvent("default");
        }

        private Task New_city_popup_Default_Async()
        {
            return SendEventAsync(_new_city_popup, "default");
        }

        private void New_city_popup_WithStars()
        {
            _new_city_popup.StateMachine.SendEvent("with_stars");
        }

        private Task New_city_popup_WithStars_Async()
        {
            return SendEventAsync(_new_city_popup, "with_stars");
        }

        private void Buttons_ShowTwo()
        {
            _buttons.StateMachine.SendEvent("show_two");
        }

        private Task Buttons_ShowTwo_Async()
        {
            return SendEventAsync(_buttons, "show_two");
        }

        private void Buttons_ShowOne()
        {
            _buttons.StateMachine.SendEvent("show_one");
        }

        private Task Buttons_ShowOne_Async()
        {
            return SendEventAsync(_buttons, "show_one");
        }

        private void Play_later_Up()
        {
            _play_later.StateMachine.SendEvent("up");
        }

        private Task Play_later_Up_Async()
        {
            return SendEventAsync(_play_later, "up");
        }

        private void Play_now_Up()
        {
            _play_now.StateMachine.SendEvent("up");
        }

        private Task Play_now_Up_Async()
        {
            return SendEventAsync(_play_now, "up");
        }


        /// <summary>
        /// Each node is searched under the parent found just before it. The two btn_title ids and
        /// the two mc_sfxButtonSound ids resolve to different nodes because each search is scoped
        /// to its own button. All fields are set before base.InitializeComponents runs.
        /// </summary>
        protected override void InitializeComponents()
        {
            _new_city_popup = _rootNode.FindById<ControlNode>("new_city_popup");
            _buttons = _new_city_popup.FindById<ControlNode>("buttons");
            _city_name = _new_city_popup.FindById<MultilineBitmapTextNode>("city_name");
            _postcard_placeholder = _new_city_popup.FindById<ContainerNode>("postcard_placeholder");
            _mc_sfxCityUnlockedSound = _new_city_popup.FindById<SoundNode>("mc_sfxCityUnlockedSound");
            _stars_ph = _new_city_popup.FindById<ContainerNode>("stars_ph");
            _play_later = _buttons.FindById<ButtonNode>("play_later");
            _play_now = _buttons.FindById<ButtonNode>("play_now");
            _play_later_btn_title = _play_later.FindById<BitmapTextNode>("btn_title");
            _play_now_btn_title = _play_now.FindById<BitmapTextNode>("btn_title");
            _play_later_mc_sfxButtonSound = _play_later.FindById<SoundNode>("mc_sfxButtonSound");
            _play_now_mc_sfxButtonSound = _play_now.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
