/*
 * Shows one avatar frame choice: a button with a background, a frame preview and a title. The
 * button switches among selected, available and locked states from an AvatarFrameViewModel. The
 * constructor pulls the background and placeholder out of the button so the three nodes draw as
 * separate layers. It then fills the placeholder with a remotely loaded frame wrapped in a shadow
 * effect and with a square social network avatar view. SetData chooses which of the two previews
 * shows and sets the button state, and clicks are passed back to the view model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Passport.Popups.AvatarFrames.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using Math = System.Math;

namespace BB.Features.Passport.Popups.AvatarFrames.Views
{
    [SceneResource("external/features/passport/popups/frames", "avatar_frames_template.object")]
    public class AvatarFrameTemplateView : UiControl, IAvatarFrameTemplateView
    {
        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        private readonly ShadowAndGlowEffectNode _shadowAndGlowEffectNode;
        private readonly ISocialNetworkAvatarFrameView _socialNetworkAvatarFrameView;

        private AvatarFrameViewModel _viewModel;

        #region Content (generated)
        private ButtonNode _frame_button;
        private ColorCorrectionNode _bg;
        private ColorCorrectionNode _placeholder_frame;
        private SoundNode _mc_sfxToggleClickSound;
        private MultilineTtfTextNode _text_frame_title;

        /// <summary>
        /// The body relies on InitializeComponents having already filled the generated fields.
        /// </summary>
        public AvatarFrameTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, ISocialNetworkAvatarFrameViewFactory socialNetworkAvatarFrameViewFactory, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            // Detaching keeps on-screen positions while the draw orders below layer the background
            // (0), the placeholder (1) and the root with the button (2). Views exposes them in
            // that order.
            _bg.RemoveFromParentSavingPosition();
            _placeholder_frame.RemoveFromParentSavingPosition();
            _bg.DrawOrder = 0;
            _placeholder_frame.DrawOrder = 1;
            _rootNode.DrawOrder = 2;
            _views = new AbstractNode[] {_bg, _placeholder_frame, _rootNode };

            // The remote frame takes the placeholder's bounds, and the shadow node then takes
            // ownership of it.
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader)
            {
                BoundingRect = _placeholder_frame.BoundingRect
            };
            _shadowAndGlowEffectNode = new ShadowAndGlowEffectNode(Game);
            _shadowAndGlowEffectNode.SetView(_remoteResourceNode);
            _shadowAndGlowEffectNode.AddOwnership(_remoteResourceNode);
            _placeholder_frame.AddChild(_shadowAndGlowEffectNode);

            // The side is the smaller placeholder dimension, so a 120 by 100 placeholder gives a
            // 100 by 100 avatar view.
            var socialNetworkAvatarFrameViewSize =
                Math.Min(_placeholder_frame.BoundingRect.Size().Height, _placeholder_frame.BoundingRect.Size().Width);
            _socialNetworkAvatarFrameView =
                socialNetworkAvatarFrameViewFactory.Create(new Size(socialNetworkAvatarFrameViewSize,
                    socialNetworkAvatarFrameViewSize));
            _placeholder_frame.AddChild(_socialNetworkAvatarFrameView);

            // Forwards clicks to whichever view model SetData assigned most recently.
            _frame_button.Clicked += () => _viewModel.DoClick();
        }

        public IReadOnlyList<GameComponent> Views => _views;
        public Size ItemSize => Content.BoundingRect.Size();

        public void SetData(AvatarFrameViewModel model, int tag = 0)
        {
            _viewModel = model;

            // Both previews start hidden so a reused item doesn't keep the previous model's
            // preview.
            _shadowAndGlowEffectNode.Hidden = true;
            _socialNetworkAvatarFrameView.Content.Hidden = true;

            // Id 0 selects the social network avatar preview, which shows only when the model
            // supports an avatar; otherwise no preview shows. Any other Id loads ResourcePath into
            // the shadowed remote frame.
            if (_viewModel.Id == 0)
            {
                if (_viewModel.SupportsAvatar)
                {
                    _socialNetworkAvatarFrameView.Content.Hidden = false;
                }
            }
            else
            {
                _shadowAndGlowEffectNode.Hidden = false;
                _remoteResourceNode.Path = _viewModel.ResourcePath;
            }

            _text_frame_title.SetText(_viewModel.Name);

            // IsActive takes priority, so an active frame shows as selected even when IsAvailable
            // is false. An entry that is neither active nor available shows as locked.
            if (_viewModel.IsActive)
            {
                Frame_button_Selected();
            }
            else if (_viewModel.IsAvailable)
            {
                Frame_button_Up();
            }
            else
            {
                Frame_button_Locked();
            }
        }

        protected override void OnDispose()
        {
            // The background and placeholder no longer sit under the root node, so they are
            // disposed here before the base disposal.
            _bg.Dispose();
            _placeholder_frame.Dispose();
            base.OnDispose();
        }

        private void Frame_button_Up()
        {
            // Each helper sends a named event to the button's state machine; the Async versions
            // return the Task from SendEventAsync instead.
            _frame_button.StateMachine.SendEvent("up");
        }

        private Task Frame_button_Up_Async()
        {
            return SendEventAsync(_frame_button, "up");
        }

        private void Frame_button_Locked()
        {
            _frame_button.StateMachine.SendEvent("locked");
        }

        private Task Frame_button_Locked_Async()
        {
            return SendEventAsync(_frame_button, "locked");
        }

        private void Frame_button_Selected()
        {
            _frame_button.StateMachine.SendEvent("selected");
        }

        private Task Frame_button_Selected_Async()
        {
            return SendEventAsync(_frame_button, "selected");
        }

        protected override void InitializeComponents()
        {
            // The background, placeholder and sound are found under the button. The title is found
            // under the background, so it moves with the background when the constructor detaches
            // it.
            _frame_button = _rootNode.FindById<ButtonNode>("frame_button");
            _bg = _frame_button.FindById<ColorCorrectionNode>("bg");
            _placeholder_frame = _frame_button.FindById<ColorCorrectionNode>("placeholder_frame");
            _mc_sfxToggleClickSound = _frame_button.FindById<SoundNode>("mc_sfxToggleClickSound");
            _text_frame_title = _bg.FindById<MultilineTtfTextNode>("text_frame_title");

            base.InitializeComponents();
        }
        #endregion Content (generated)
    }
}
