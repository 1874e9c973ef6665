/*
 * Popup telling the player a room is locked, built from the room_locked scene resource. It embeds
 * a remotely loaded postcard in the scene's placeholder and fills its texts from city names given
 * through write-only properties. The continue button closes it with the Play result.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.Resources.Remote;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using Monosyne.Fsm;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Postcard.Views
{
    [PackageAttributes.SceneResource("builtin/features/popups/shared/room_locked", "scene.object")]
    public class RoomLockedPopup : PopupWithFrame<RoomLockedPopupResult>, IRoomLockedPopup, IContentViewWithResult<RoomLockedPopupResult>, IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable, ICancallable
    {
        private const string PopupTitle = "Room Locked";
        private const string PlayButtonText = "Play Now!";
        private const string MessageFormat = "Continue Playing {0} to Level Up!";
        private const string CompleteCityFormat = "Complete {0}";
        private readonly RemoteResourceNode<RemoteResourceContentView> _postcardNode;
        /// <summary>
        /// Scene nodes are looked up by id in InitializeComponents. The constructor body reads
        /// _postcard_placeholder, so that lookup must have run first.
        /// </summary>
        private ButtonNode _continue_btn;
        private BitmapTextNode _message_txt;
        private ControlNode _postcard_placeholder;
        private BitmapTextNode _complete_city;
        private BitmapTextNode _subheader_txt;
        private BitmapTextNode _btn_title;
        private SoundNode _mc_sfxButtonSound;

        public RoomLockedPopup(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager, IUiFactory uiFactory, IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager, uiFactory)
        {
            Title = "Room Locked";
            // The remote postcard node uses StretchMode.Keep. It takes the placeholder's bounding
            // rectangle before it is added as the placeholder's child.
            RemoteResourceNode<RemoteResourceContentView> postcardNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true)
            {
                StretchMode = StretchMode.Keep
            };
            postcardNode.BoundingRect = _postcard_placeholder.BoundingRect;
            _postcardNode = postcardNode;
            _postcard_placeholder.AddChild(_postcardNode);
            HandleCloseButton(_continue_btn, RoomLockedPopupResult.Play);
            NodeExtensions.SetText(_btn_title, "Play Now!");
        }

        public string PostcardUri
        {
            // Passes the URI straight to the remote node's Path.
            set => _postcardNode.Path = value;
        }

        public string ContinuePlayCityName
        {
            // For example, a value of Paris gives "Continue Playing Paris to Level Up!".
            set => NodeExtensions.SetText(_message_txt, string.Format("Continue Playing {0} to Level Up!", value));
        }

        public string RequiredCityName
        {
            // For example, a value of Paris gives "Complete Paris".
            set => NodeExtensions.SetText(_complete_city, string.Format("Complete {0}", value));
        }

        /// <summary>
        /// Sends the up event straight to the continue button's state machine. The async helper
        /// below sends the same event through SendEventAsync.
        /// </summary>
        private void Continue_btn_Up() => _continue_btn.StateMachine.SendEvent("up");

        private System.Threading.Tasks.Task Continue_btn_Up_Async() => this.SendEventAsync(this._continue_btn, "up");

        protected override void InitializeComponents()
        {
            this._continue_btn = this._rootNode.FindById<ButtonNode>("continue_btn");
            this._message_txt = this._rootNode.FindById<BitmapTextNode>("message_txt");
            this._postcard_placeholder = this._rootNode.FindById<ControlNode>("postcard_placeholder");
            this._complete_city = this._rootNode.FindById<BitmapTextNode>("complete_city");
            this._subheader_txt = this._rootNode.FindById<BitmapTextNode>("subheader_txt");
            // btn_title and mc_sfxButtonSound are searched inside the continue button, so
            // continue_btn must be found first. The base call runs only after all fields are set.
            this._btn_title = this._continue_btn.FindById<BitmapTextNode>("btn_title");
            this._mc_sfxButtonSound = this._continue_btn.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
